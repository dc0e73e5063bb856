/*
 * Ends a level. It turns the timer's remaining-time value into a star rating, freezes the game,
 * shows the win menu with the timer text and records the stars through GameManager. LevelEnded is
 * the entry point.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    [Header("--------------Level Setting-------------")]
    [SerializeField] private float threeStarTime = 60f;
    [SerializeField] private float twoStarTime = 120f;
    [SerializeField] private int levelIndex;


    private GameManager gameManager;
    private WinMenu winMenu;
    private Timer timer;

    private void Start()
    {
        gameManager = GameManager.Instance;
        timer = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Timer>();
        winMenu = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<WinMenu>();
    }

    /// <summary>
    /// Starts at one star and adds one for each threshold met. With the default values, 150 gives 1
    /// star, 90 gives 2 and 45 gives 3. It also freezes time and stops the timer before returning.
    /// </summary>
    private int calculateStars()
    {
        int stars = 1;
        float timeRemaining = timer.timeRemaining;
        if (timeRemaining <= twoStarTime)
        {
            stars++;
        }
        if (timeRemaining <= threeStarTime)
        {
            stars++;
        }
        Time.timeScale = 0f;
        timer.timeIsRunning = false;
        return stars;
    }

    public void LevelEnded()
    {
        int stars = calculateStars();
        // The win menu receives the timer's displayed text, read after the timer has been stopped.
        winMenu.win(stars, timer.timeText.text);
        gameManager.CompleteLevel(levelIndex, stars);
    }
}
