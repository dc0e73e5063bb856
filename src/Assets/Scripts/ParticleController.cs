/*
 * Plays the player's effect particles. Awake caches four child particle systems. Start plays the
 * spawn effect and keeps Update idle for one second. Update then compares this frame's ground
 * check with the last one: take-off fires jump particles, and landing fires them again with the
 * land sound. A flip of the player's x scale while grounded fires turn particles. Death and spawn
 * effects play on request, and clearAllParticle resets every system between them.
 */
using System.Collections;
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    [SerializeField] private Transform playerTransform;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private BoxCollider2D boxCollider2D;
    
    private ParticleSystem turnParticles;
    private ParticleSystem jumpParticles;
    private ParticleSystem deathParticles;
    private ParticleSystem spawnParticles;
    /// <summary>
    /// Ground state from the last frame that ran; changes between it and the current check trigger
    /// the effects.
    /// </summary>
    private bool wasGrounded;
    private Vector3 previousScale;
    private bool updateMethodEnable;

    private AudioManager audioManager;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();

        wasGrounded = true;
        previousScale = playerTransform.localScale;

        turnParticles = transform.Find("TurnParticles").GetComponent<ParticleSystem>();
        jumpParticles = transform.Find("JumpParticles").GetComponent<ParticleSystem>();
        deathParticles = transform.Find("DeathParticles").GetComponent<ParticleSystem>();
        spawnParticles = transform.Find("SpawnParticles").GetComponent<ParticleSystem>();
    }

    private void Start()
    {
        spawnParticles.Play();
        StartCoroutine(Wait(1));
    }

    private void Update()
    {
        if(updateMethodEnable == false)
        {
            return;
        }
        // Skipping while death or spawn particles play keeps jump and landing effects from firing
        // during respawn.
        if(spawnParticles.isPlaying || deathParticles.isPlaying)
        {
            return;
        }
        bool grounded = isGrounded();

        if(wasGrounded && !grounded)
        {
            jumpParticles.Play();
        }
        else if(!wasGrounded && grounded)
        {
            jumpParticles.Play();
            audioManager.PlaySFX(audioManager.land);
        }

        // Not updated on skipped frames, so each change is judged against the last frame that ran.
        wasGrounded = grounded;

        // PlayerMovement.Flip negates localScale.x, so a flip shows up here. previousScale updates
        // only while grounded, so a flip in the air is caught on landing.
        if(grounded && playerTransform.localScale.x != previousScale.x)
        {
            turnParticles.Play();
            previousScale = playerTransform.localScale;
        }
    }

    private bool isGrounded()
    {
        // Casts the collider's box 0.05 units down against groundLayer, a shorter reach than the
        // 0.1 used by PlayerMovement's own check.
        RaycastHit2D raycastHit = Physics2D.BoxCast(boxCollider2D.bounds.center, boxCollider2D.bounds.size, 0, Vector2.down, 0.05f, groundLayer);
        return raycastHit.collider != null;
    }

    public void playDeathParticle()
    {
        deathParticles.Play();
        audioManager.PlaySFX(audioManager.death);
    }

    public void playSpawnParticle()
    {
        spawnParticles.Play();
    }

    IEnumerator Wait(float delay)
    {
        updateMethodEnable = false;
        yield return new WaitForSeconds(delay);
        updateMethodEnable = true;
    }

    public void clearAllParticle()
    {
        deathParticles.Clear();
        spawnParticles.Clear();
        jumpParticles.Clear();
        turnParticles.Clear();
        // Marking the player airborne makes the first grounded frame after respawn count as a
        // landing, with particles and sound.
        wasGrounded = false;
    }
}
