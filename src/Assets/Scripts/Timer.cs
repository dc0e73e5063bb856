/*
 * Counts elapsed time upward each frame while timeIsRunning is true and writes it to a TextMeshPro
 * label.
 */
using UnityEngine;
using TMPro;

public class Timer : MonoBehaviour
{
    public float timeRemaining = 0;
    public bool timeIsRunning = true;
    public TMP_Text timeText;
    // Start is called before the first frame update
    void Start()
    {
        timeIsRunning = true;
    }

    // Update is called once per frame
    void Update() {
        if (timeIsRunning) {
            // The value only grows, so this check passes unless timeRemaining is set negative,
            // which stops counting.
            if (timeRemaining >= 0) {
                timeRemaining += Time.deltaTime;
                DisplayTime(timeRemaining);
            }
        }
    }

    //Show the time in format 00:00:00
    void DisplayTime(float timeToDisplay)
    {
        // The third field is hundredths of a second: 75.456 s gives 1, 15 and 45, shown as
        // 01:15:45, while under a minute only seconds and hundredths appear.
        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);
        float milliseconds = Mathf.FloorToInt(timeToDisplay*100 % 100);

        if(minutes > 0)
        {
            timeText.text = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, milliseconds);
        }
        else
        {
            timeText.text = string.Format("{0:00}:{1:00}", seconds, milliseconds);
        }

    }
}
