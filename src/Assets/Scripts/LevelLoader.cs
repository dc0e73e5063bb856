/*
 * Loads scenes from the Levels folder asynchronously behind a loading screen, updating a slider
 * and a percentage text each frame. It also watches GameManager's resetLevel flag and sends the
 * player to the main menu after a progress reset.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    [SerializeField] GameObject LoadingScreen;
    [SerializeField] Slider slider;
    public TMP_Text ProgressText;

    private void Update()
    {
        if(GameManager.Instance.resetLevel)
        {
            LoadLevel("MainMenu");
        }
    }

    public void LoadLevel(string scene)
    {
        // Pause and win flows set timeScale to 0, and it carries into the loaded scene, so it is
        // reset first.
        Time.timeScale = 1f;
        StartCoroutine(LoadAsynchronously(scene));
    }
               
    IEnumerator LoadAsynchronously(string scene)
    {
        // Cleared at once so Update does not start another load on the next frame.
        GameManager.Instance.resetLevel = false;
        AsyncOperation operation = SceneManager.LoadSceneAsync("Levels/" + scene);

        LoadingScreen.SetActive(true);

        while(!operation.isDone)
        {
            // Async loading progress stops at 0.9 until the scene activates, so dividing by 0.9
            // fills the bar; for example, 0.45 shows as 50%.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;

            ProgressText.text = Mathf.FloorToInt(progress * 100) + "%";
            yield return null;
        }
    }
}
