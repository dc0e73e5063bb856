/*
 * Escape toggles the pause menu during a level. Pausing shows the panel, disables player movement,
 * stops the level timer and sets timeScale to 0; resuming undoes each step. The player and the
 * timer are looked up by tag at Start.
 */
using UnityEngine;

public class PauseMenu : MainMenu
{
    private PlayerMovement playerMovement;
    private Timer timer;

    [SerializeField] private GameObject pauseMenu;

    private bool isPaused = false;
    /// <summary>
    /// This property reads and writes isPaused, not the updateMethodAvailable field below.
    /// </summary>
    public bool UpdateMethodAvailable { get { return isPaused; } set { isPaused = value; } }
    /// <summary>
    /// When true, Update ignores Escape; it is set false at Start and not changed elsewhere in this
    /// class.
    /// </summary>
    private bool updateMethodAvailable;


    private void Start()
    {
        playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        timer = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Timer>();
        pauseMenu.SetActive(false);
        updateMethodAvailable = false;
        isPaused = false;
    }

    private void Update()
    {
        if(updateMethodAvailable)
        {
            return;
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(isPaused == false)
            {
                PauseGame();
            }
            else
            {
                ResumeGame();
            }
        }
    }

    public void PauseGame()
    {
        pauseMenu.SetActive(true);
        playerMovement.enabled = false;
        timer.timeIsRunning = false;
        // Input.GetKeyDown still reports presses at timeScale 0, which lets Escape resume the
        // game.
        Time.timeScale = 0f;
        isPaused = true;
    }

    public void ResumeGame()
    {
        pauseMenu.SetActive(false);
        playerMovement.enabled = true;
        timer.timeIsRunning = true;
        Time.timeScale = 1f;
        isPaused = false;
    }
}
