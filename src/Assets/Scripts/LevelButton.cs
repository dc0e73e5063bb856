/*
 * Level-select button that locks or unlocks itself from saved progress. Awake finds the child
 * Button, the LevelLock image and the star objects under Stars, and unlocks only level 0. Start
 * reads the star counts from GameManager. It leaves the level locked when both it and the previous
 * level have no stars. Otherwise it unlocks the level and shows one star object per star earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    [SerializeField] private int levelIndex;

    private GameObject lockImage;
    private GameObject[] stars;
    private Button button;

    private void Awake()
    {
        button = GetComponentInChildren<Button>();
        if (button == null)
        {
            Debug.LogError("Button component not found as a child of " + gameObject.name);
        }

        lockImage = transform.Find("LevelLock").gameObject;
        GameObject starContainer = transform.Find("Stars").gameObject;

        if (starContainer != null)
        {
            stars = new GameObject[starContainer.transform.childCount];
            for (int i = 0; i < starContainer.transform.childCount; i++)
            {
                stars[i] = starContainer.transform.GetChild(i).gameObject;
            }
        }
        else
        {
            Debug.LogError("StarContainer not found as a child of " + gameObject.name);
        }

        if (levelIndex == 0)
        {
            lockImage.SetActive(false);
            button.interactable = true;
        }
        else
        {
            lockImage.SetActive(true);
            button.interactable = false;
        }
    }

    private void Start()
    {
        // Relies on GameManager.Instance already being set and on levelIndex being within the
        // saved array.
        int completedstars = GameManager.Instance.playerData.levelsCompleted[levelIndex];

        // Example: levelIndex 2 with 0 stars unlocks only when levelsCompleted[1] is above 0. A
        // level that already has stars unlocks whatever the previous one holds.
        if (completedstars <= 0 && levelIndex != 0)
        {
            if (GameManager.Instance.playerData.levelsCompleted[levelIndex-1] <= 0)
            {
                return;
            }
            else
            {
                // These repeat the unlock below; the branch matters only for its early return.
                lockImage.SetActive(false);
                button.interactable = true;
            }
        }

        lockImage.SetActive(false);
        button.interactable = true;


        for (int i = 0; i < stars.Length; i++)
        {
            // With completedstars 2 and three star children, the first two are shown and the third
            // is hidden.
            stars[i].SetActive(i < completedstars);
        }
    }
}
