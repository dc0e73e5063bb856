/*
 * Handles player death and respawn on the player object. Touching a KillPlayer-tagged trigger sets
 * a flag. The next Update plays the death particles and stops the level timer, then disables
 * movement, physics and the sprite. A coroutine then moves the player to the spawn point after one
 * second, plays the spawn effects and restores control. Physics and the timer resume one second
 * after that.
 */
using System.Collections;
using UnityEngine;

public class KillPlayer : MonoBehaviour
{
    /// <summary>
    /// Set from the physics callback and consumed in Update, so each entry runs the death handling
    /// once.
    /// </summary>
    private bool playerInsideTrigger = false;

    private Animator animator;
    private PlayerMovement playerMovement;
    private SpriteRenderer playerSpriteRenderer;
    private Rigidbody2D playerRigidbody;
    private Transform spawnPoint;
    private Timer timer;
    private ParticleController particleController;

    private void Awake()
    {
        spawnPoint = GameObject.FindGameObjectWithTag("SpawnPoint").transform;
        timer = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<Timer>();
        particleController = GameObject.FindGameObjectWithTag("Particle").GetComponent<ParticleController>();

        animator = GetComponent<Animator>();
        playerSpriteRenderer = GetComponent<SpriteRenderer>();
        playerMovement = GetComponent<PlayerMovement>();
        playerRigidbody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (playerInsideTrigger == true)
        {
            particleController.playDeathParticle();
            timer.timeIsRunning = false;
            // Cleared at once so later frames don't start another respawn coroutine.
            playerInsideTrigger = false;
            playerMovement.enabled = false;
            // A non-simulated body gets no gravity and no trigger callbacks while the player is
            // hidden.
            playerRigidbody.simulated = false;
            playerSpriteRenderer.enabled = false;
            StartCoroutine(RespawnPlayer());
        }

    }

    IEnumerator RespawnPlayer()
    {
        yield return new WaitForSeconds(1f);
        transform.position = spawnPoint.position;
        particleController.clearAllParticle();
        particleController.playSpawnParticle();
        playerMovement.enabled = true;
        // MakeVisibleAfterDelay keeps the sprite hidden and movement blocked for another second,
        // and plays the spawn sound.
        StartCoroutine(playerMovement.MakeVisibleAfterDelay(1f));
        yield return new WaitForSeconds(1f); 
        timer.timeIsRunning = true;
        // Physics resumes only after this second wait, so the player holds still at the spawn
        // point until then.
        playerRigidbody.simulated = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("KillPlayer"))
        {
            playerInsideTrigger = true;
        }
    }
}
