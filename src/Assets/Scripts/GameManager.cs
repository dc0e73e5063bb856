/*
 * Keeps one game manager alive across scene loads and makes it own the saved progress. On the
 * first Awake it loads data through SaveSystem. It creates and saves fresh data when none exists,
 * or widens the array when there are now more levels. Later duplicates destroy themselves.
 * CompleteLevel stores a star count and saves, and LeftControl+LeftAlt+R wipes progress and raises
 * resetLevel for other scripts to poll.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    [SerializeField] private int numberOfLevels = 5;

    public PlayerData playerData {  get; private set; }
    /// <summary>
    /// Set by ResetPlayerData; LevelLoader polls it each frame and clears it when it starts loading
    /// the main menu.
    /// </summary>
    public bool resetLevel = false;


    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            LoadPlayerData();
        }
        else
        {
            // A second copy arriving with a newly loaded scene is removed, so Instance and its
            // loaded data stay those of the first one.
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Check for the key combination
        if (Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKey(KeyCode.LeftAlt))
            {
                // R must go down this frame while both modifier keys are held.
                if (Input.GetKeyDown(KeyCode.R))
                {
                    Debug.Log("Reset command detected");
                    // Reset the data
                    ResetPlayerData();
                }
            }
        }
    }

    private void LoadPlayerData()
    {
        playerData = SaveSystem.LoadData();
        if (playerData == null)
        {
            Debug.Log("Playerdata null, created new");
            playerData = new PlayerData(numberOfLevels);
            SaveSystem.SaveData(playerData);
        }
        else
        {
            playerData.CheckUpdate(numberOfLevels);
        }
    }

    public void CompleteLevel(int levelIndex, int stars)
    {
        // Out-of-range indices are ignored and nothing is saved.
        if(levelIndex >= 0 && levelIndex < playerData.levelsCompleted.Length)
        {
            // Overwrites the stored count, so replaying a level with fewer stars lowers its saved
            // value.
            playerData.levelsCompleted[levelIndex] = stars;
            SaveSystem.SaveData( playerData );
        }
    }

    public void ResetPlayerData()
    {
        playerData = new PlayerData(numberOfLevels);
        SaveSystem.SaveData(playerData);
        Debug.Log("Player data reset successfully");
        resetLevel = true;
    }
}
