/*
 * Shows the win panel with the finishing time and star animation, and disables the pause menu and
 * player movement so the level can no longer be paused or played.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class WinMenu : MainMenu
{
    [SerializeField] private GameObject winMenu;
    [SerializeField] private Animator starAnimator;
    private PlayerMovement playerMovement;
    private PauseMenu pauseMenu;
    private TMP_Text timerLabel;

    void Start() {
        // Start needs a child at StarContainer/Timer and objects tagged LevelManager and Player.
        // The panel stays hidden until win is called.
        timerLabel = winMenu.transform.Find("StarContainer/Timer").GetComponent<TMP_Text>();
        pauseMenu = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<PauseMenu>();
        playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        winMenu.SetActive(false);
    }

    public void win(int stars, string time) {
        if(stars <= 0) {          
            Debug.LogWarning("Stelle minori o uguali a zero, controllare WinMenu.cs -> method win()");
            return;
        }
        winMenu.SetActive(true);
        pauseMenu.enabled = false;
        playerMovement.enabled = false;
        timerLabel.text = time;

        // Triggers accumulate, so two stars sets both OneStar and TwoStar.
        starAnimator.SetTrigger("OneStar");

        if(stars >= 2) {
            starAnimator.SetTrigger("TwoStar");
        }

        if(stars >= 3) {
            starAnimator.SetTrigger("ThreeStar");
        }
    }


}
