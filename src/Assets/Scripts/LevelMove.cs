/*
 * Portal trigger. It tracks whether the Player-tagged collider is inside, and when Return is
 * pressed while it is, it starts the player's portal-entry sequence.
 */
using UnityEngine;

public class LevelMove : MonoBehaviour
{
    private bool onPortal = false;
    private PlayerMovement playerMovement;

    private void Start()
    {
        playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            if(onPortal)
            {
                // Cleared before starting, so more Return presses while the player stays inside
                // don't restart the sequence.
                onPortal = false;
                playerMovement.PlayAnimation();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            onPortal = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            onPortal = false;
        }
    }
}
