/*
 * Drives the player character: walking, facing flips, a variable-height jump held with Space, wall
 * jumps, a gravity-free dash on LeftShift, the spawn hide delay and the pull into the portal.
 * Update skips input while dashing, while canMove is false or once the animator's LevelFinished
 * flag is set. Ground and wall checks are short box casts of the collider against separate layers.
 * Facing is stored in the sign of localScale.x, which the wall jump, the dash and the wall check
 * all read.
 */
using System.Collections;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    AudioManager audioManager;
    LevelManager levelManager;

    [Header("---------------PlayerSettings---------------")]
    [SerializeField] private float moveSpeed;
    [SerializeField] private float jumpForce;
    [SerializeField] private float wallJumpVerticalForce;
    [SerializeField] private float wallJumpHorizontalForce;
    [SerializeField] private float dashingPower;
    [Header("---------------LayerMask---------------")]
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private LayerMask wallLayer;

    
    private TrailRenderer trailRenderer;
    private Rigidbody2D body;
    private Animator animator;
    private BoxCollider2D boxCollider2D;
    private SpriteRenderer spriteRenderer;
    private float moveHorizontal;
    private bool FacingRight = true;
    private bool canMove = true;
    private bool isDashing;
    private bool canDash = true;
    /// <summary>
    /// Private and never assigned, so it is 0 and the cooldown wait in Dash lasts only until the
    /// next frame.
    /// </summary>
    private float dashingCooldown;
    /// <summary>
    /// Set after a dash finishes and cleared on the ground, which limits the player to one dash per
    /// airborne stretch.
    /// </summary>
    private bool hasDashed;
    private float dashingTime = 0.2f;

    [Header("---------------Jump---------------")]
    [SerializeField] private float jumpTime;
    [SerializeField] private float lerpTime;
    private float jumpTimeCounter;
    private bool isJumping;
    private bool jumpedFromWall = false;
    /// <summary>
    /// Stays 0.1 and seeds wallJumpTimeCounter, which counts down after each wall jump.
    /// </summary>
    private float wallJumpCooldownTime = 0.1f;
    private float wallJumpTimeCounter;

    private Animation anim;
    private Transform portalTransform;


    private void Awake()
    {
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
        portalTransform = GameObject.FindGameObjectWithTag("Portal").transform;

        body = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        // Freezing rotation keeps the box casts and the sprite upright.
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        trailRenderer = GetComponent<TrailRenderer>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animation>();
    }

    private void Start()
    {
        StartCoroutine(MakeVisibleAfterDelay(1));
    }

    private void Update()
    {
        // Returning here keeps input from overwriting the dash velocity, the hidden spawn delay or
        // the portal suction, and stops control after the level finishes.
        if(isDashing || canMove == false || animator.GetBool("LevelFinished"))
        { 
            return;
        }
        moveHorizontal = Input.GetAxis("Horizontal");
        float horizontalVelocity = moveHorizontal * moveSpeed;

        // flip player when moving left <-> right
        if (moveHorizontal > 0.01f && !FacingRight)
        {
            Flip();
        }
        else if (moveHorizontal < -0.01f && FacingRight)
        {
            Flip();
        }

        // Touching ground ends any wall jump state and allows another dash.
        if (isGrounded())
        {
            jumpedFromWall = false;
            hasDashed = false;
        }

        // After a wall jump, velocity eases toward the input instead of snapping to it, so the
        // push off the wall isn't cancelled at once. Example: with lerpTime 5 at 60 fps, each
        // frame blends about 8% toward the input speed.
        if(jumpedFromWall && wallJumpCooldownTime > 0f)
        {
            float lerpVelocityX = Mathf.Lerp(body.velocity.x, horizontalVelocity, lerpTime * Time.deltaTime);
            body.velocity = new Vector2(lerpVelocityX, body.velocity.y);
        }
        else
        {
            body.velocity = new Vector2(horizontalVelocity, body.velocity.y);
        }

        // Against a wall in the air, horizontal speed is zeroed, except while the post-wall-jump
        // counter runs, so a wall jump can carry the player away from the wall.
        if (onWall() && !isGrounded() && wallJumpTimeCounter <= 0f)
        {
            jumpedFromWall = false;
            body.velocity = new Vector2(0, body.velocity.y);
        }

        if(Input.GetKeyDown(KeyCode.Space))
        {
            Jump();
        }

        // Holding Space keeps upward speed at jumpForce until jumpTimeCounter runs out, so the
        // hold length sets the jump height. Wall jumps skip this because jumpedFromWall is true.
        if(Input.GetKey(KeyCode.Space) && isJumping && jumpedFromWall == false)
        {
            if(jumpTimeCounter > 0){
                body.velocity = new Vector2(body.velocity.x, jumpForce);
                jumpTimeCounter -= Time.deltaTime;
            }
            else{
                isJumping = false;
            }
        }

        if(Input.GetKeyDown(KeyCode.LeftShift) && canDash && hasDashed == false)
        {
            StartCoroutine(Dash());
            // Ends any held jump so that holding Space adds no lift after the dash.
            isJumping = false;
        }

        if(Input.GetKeyUp(KeyCode.Space))
        { 
            isJumping = false;
        }

        if(wallJumpTimeCounter > 0f)
        {
            wallJumpTimeCounter -= Time.deltaTime;
        }
    }

    private void Jump()
    {
        if(isGrounded())
        {
            isJumping = true;
            jumpedFromWall = false;
            jumpTimeCounter = jumpTime;

            audioManager.PlaySFX(audioManager.jump);
            body.velocity = new Vector2(body.velocity.x, jumpForce);
        }
        else if (onWall() && !isGrounded())
        {
            isJumping = true;
            jumpedFromWall = true;
            wallJumpTimeCounter = wallJumpCooldownTime;
            // Pushes opposite to facing; with localScale.x positive, the x velocity becomes
            // -wallJumpHorizontalForce.
            body.velocity = new Vector2(-Mathf.Sign(transform.localScale.x) * wallJumpHorizontalForce, wallJumpVerticalForce);
            audioManager.PlaySFX(audioManager.jump);
            // With no horizontal input, the sprite turns to face away from the wall; otherwise the
            // flip in Update follows the input.
            if (moveHorizontal == 0)
            {
                Flip();
            }
        }
    }

    private IEnumerator Dash()
    {
        canDash = false;
        isDashing = true;
        // Gravity is saved and zeroed so the dash stays level, then restored after dashingTime
        // (0.2 s).
        float originalGravity = body.gravityScale;
        body.gravityScale = 0f;
        body.velocity = new Vector2(Mathf.Sign(transform.localScale.x) * dashingPower, 0f);
        trailRenderer.emitting = true;
        audioManager.PlaySFX(audioManager.dash);
        yield return new WaitForSeconds(dashingTime);
        trailRenderer.emitting = false;
        body.gravityScale = originalGravity;
        isDashing = false;
        yield return new WaitForSeconds(dashingCooldown);
        canDash = true;
        if(hasDashed == false)
        {
            hasDashed = true;
        }
    }

    private bool isGrounded()
    {
        RaycastHit2D raycastHit = Physics2D.BoxCast(boxCollider2D.bounds.center, boxCollider2D.bounds.size, 0, Vector2.down, .1f, groundLayer);
        return raycastHit.collider != null;
    }

    private bool onWall()
    {
        // Casts toward the facing side, since the sign of localScale.x sets the x direction.
        RaycastHit2D raycastHit = Physics2D.BoxCast(boxCollider2D.bounds.center, boxCollider2D.bounds.size, 0, new Vector2(transform.localScale.x,0), .1f, wallLayer);
        return raycastHit.collider != null;
    }

    protected void Flip()
    {
        Vector3 currentScale = gameObject.transform.localScale;
        currentScale.x *= -1;
        gameObject.transform.localScale = currentScale;
        FacingRight = !FacingRight;
    }

    /// <summary>
    /// Plays the spawn sound, hides the player and blocks input for delay seconds; used at Start
    /// and by the respawn coroutine.
    /// </summary>
    public IEnumerator MakeVisibleAfterDelay(float delay)
    {
        audioManager.PlaySFX(audioManager.spawn);
        spriteRenderer.enabled = false;
        canMove = false;
        yield return new WaitForSeconds(delay);
        spriteRenderer.enabled = true;
        // Clears any wall jump state left over from before the player was hidden.
        jumpedFromWall = false;
        canMove = true;

    }

    public void PlayAnimation()
    {
        anim.Play("EnterPortal");
        // canMove false keeps Update from overwriting the suction velocity.
        canMove = false;
        StartCoroutine(ApplySuctionForce());
    }

    /// <summary>
    /// For one second, sets velocity straight toward the portal, with speed easing from 10 to 2;
    /// halfway through it is 6. Velocity is zeroed at the end.
    /// </summary>
    private IEnumerator ApplySuctionForce()
    {
        float suctionDuration = 1f;
        float initialSuctionForce = 10f;
        float minSuctionForce = 2f;
        float elapsedTime = 0f;

        while (elapsedTime < suctionDuration)
        {
            Vector2 directionToTarget = (portalTransform.position - transform.position).normalized;
            float currentSuctionForce = Mathf.Lerp(initialSuctionForce, minSuctionForce, elapsedTime / suctionDuration);
            body.velocity = new Vector2(directionToTarget.x * currentSuctionForce, directionToTarget.y * currentSuctionForce);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        body.velocity = Vector2.zero;
    }

    /// <summary>
    /// Hands the end of the level to LevelManager, which computes stars, shows the win menu and
    /// saves progress.
    /// </summary>
    private void levelEnded()
    {
        levelManager.LevelEnded();
    }


}
