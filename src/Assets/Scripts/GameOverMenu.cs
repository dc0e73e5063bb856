/*
 * Death menu for a level. Awake hides the menu and keeps time running. DeathMenuCoroutine shows
 * the menu one second later and freezes time. Space or RestartLevel then reloads the current scene
 * by its build index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverMenu : MainMenu
{
    [SerializeField] private GameObject deathMenu;

    private int sceneBuildIndex;

    private void Awake()
    {
        sceneBuildIndex = SceneManager.GetActiveScene().buildIndex;
        deathMenu.SetActive(false);
        Time.timeScale = 1f;
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space) && IsDeathMenuActive())
        {
            RestartLevel();
        }
    }

    public IEnumerator DeathMenuCoroutine()
    {
        // WaitForSeconds uses scaled time, so this delay only passes while timeScale is above 0.
        yield return new WaitForSeconds(1);
        deathMenu.SetActive(true);
        Time.timeScale = 0f;
    }

    public void RestartLevel()
    {
        deathMenu.SetActive(false);
        // timeScale carries over into the next scene, so it is reset before the reload.
        Time.timeScale = 1f;
        SceneManager.LoadScene(sceneBuildIndex);
    }

    private bool IsDeathMenuActive()
    {
        return deathMenu.activeSelf;
    }
}
