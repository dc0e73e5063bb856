/*
 * Base menu behaviour that the pause and game-over menus extend. It shows the wood panel and hides
 * the settings panel at Start. It toggles between the two panels with Open and Close animator
 * triggers. It also loads scenes from the Levels folder and quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject SettingsPanel;
    [SerializeField] private GameObject WoodPanel;
    [SerializeField] protected Animator SettingsAnimator;

    protected AudioManager audioManager;
    
    private void Start()
    {
        WoodPanel.SetActive(true);
        SettingsPanel.SetActive(false);
    }

    public void GoToScene(string scene)
    {
        // A calling menu may have frozen the game, and timeScale carries into the next scene.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Levels/" + scene);
    }

    public void OptionLogic()
    {
        // Which panel is currently visible decides the direction of the toggle.
        if(WoodPanel.activeSelf)
        {
            WoodPanel.SetActive(false);
            SettingsPanel.SetActive(true);
            SettingsAnimator.SetTrigger("Open");
        }
        else
        {
            SettingsPanel.SetActive(false);
            WoodPanel.SetActive(true);
            SettingsAnimator.SetTrigger("Close");
        }
    }

    public void Quit()
    {
        Debug.Log("quit");
        Application.Quit();
    }
}
