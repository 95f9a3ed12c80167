/*
 * Runs a 2D platformer player that runs, jumps, faces the mouse, squashes and stretches, takes
 * knockback from damage, and blends an audio low-pass filter in and out. Awake keeps a single
 * instance as ActivePlayer and caches its components. FixedUpdate sets gravity, moves the player,
 * drives animation and counts down the two timers. Update reads jump presses and writes the filter
 * cutoff to the mixer every frame. The static lowpassswitch is set when the player is hit while a
 * BabyController exists and cleared when the player touches a baby, and lowpasslerp drifts toward
 * 0 or 1 to match.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerContoller : MonoBehaviour
{
    /// <summary>
    /// Rates per second at which lowpasslerp moves toward 0 (switch on) or toward 1 (switch off); a
    /// rate of 2 covers the full range in about half a second.
    /// </summary>
    public float LowPassTurnOnSpeed;
    public float LowPassTurnOffSpeed;
    /// <summary>
    /// Cutoff endpoints: a lowpasslerp of 0 gives LowPassMin and 1 gives LowPassMax, written to the
    /// mixer parameter "MyLowPass".
    /// </summary>
    public float LowPassMin;
    public float LowPassMax;
    public AudioMixer mixer;

    /// <summary>
    /// bool to check if its the EndScene
    /// </summary>
    private bool _endScene;

    /// <summary>
    /// Current gravity scale values
    /// </summary>
    private readonly float initialJumpVelocity = 16f;
    /// <summary>
    /// Gravity is 4 only while rising with jump still held, so letting go early switches to 8 and
    /// cuts the jump short.
    /// </summary>
    private readonly float upwardGravity = 4f;//weaker
    private readonly float downwardGravity = 8f;//stronger
    private readonly float _runSpeed = 10f;

    /// <summary>
    /// Currently active instance of the player gameobject (singleton)
    /// </summary>
    public static GameObject ActivePlayer;
    /// <summary>
    /// Checker for grounded state
    /// </summary>
    [SerializeField] private bool _grounded;
    /// <summary>
    /// Current state of the player facing direction
    /// </summary>
    private bool _facingLeft = false;
    /// <summary>
    /// Is the player holding the jump button
    /// </summary>
    private bool _holdingJump;
    /// <summary>
    /// Player Rigidbody reference
    /// </summary>
    private Rigidbody2D _rigidbody;

    /// <summary>
    /// Reference to the player spriterenderer
    /// </summary>
    private SpriteRenderer _spriteRenderer;
    /// <summary>
    /// Reference to the player sprite gameobject
    /// </summary>
    [SerializeField] private GameObject _spriteObject;
    /// <summary>
    /// Reference to the main cam
    /// </summary>
    private Camera _camera;
    /// <summary>
    /// Reference to the gun handler null
    /// </summary>
    [SerializeField] private Transform _gunNull;
    /// <summary>
    /// Reference to Baby Null
    /// </summary>
    [SerializeField] private Transform _babyNull;
    /// <summary>
    /// Reference to AudioSource
    /// </summary>
    private AudioSource _audioSource;
    /// <summary>
    /// Landing Audio Clip
    /// </summary>
    [SerializeField] private AudioClip _landingAudio;
    /// <summary>
    /// Animator that handles the player animations
    /// </summary>
    [SerializeField] private Animator _playerAnimator;
    /// <summary>
    /// Collider reference
    /// </summary>
    private Collider2D _collider;
    /// <summary>
    /// Frictionless physics material
    /// </summary>
    [SerializeField] private PhysicsMaterial2D _frictionlessMat;

    /// <summary>
    /// Set to 1 on a hit. While it is above 0.3 (the first 0.7 s), Run ignores steering so the
    /// knockback is not overwritten, and while it is positive the sprite flashes.
    /// </summary>
    private float _damageCooldown = 0;
    /// <summary>
    /// Set to 2.2 when the player touches the baby; damage is ignored until it runs out.
    /// </summary>
    private float _IFrames = 0;

    private bool _damageFlashToggle = false;

    /// <summary>
    /// How long before the player hits the ground can it jump when hitting the space bar
    /// </summary>
    [SerializeField] private float _JumpEarlyTime;

    /// <summary>
    /// Static, so every script and scene shares the same blend value and switch.
    /// </summary>
    public static float lowpasslerp;
    public static bool lowpassswitch = false;

    private void Awake()
    {
        //initalize lowpass
        lowpasslerp = 1;

        // Unity's null check is also true for a destroyed object, so a player in a newly loaded
        // scene can take over once the old one is gone; any other duplicate destroys itself.
        if (ActivePlayer == null)
        {
            ActivePlayer = gameObject;
            _rigidbody = GetComponent<Rigidbody2D>();
            _spriteRenderer = _spriteObject.GetComponent<SpriteRenderer>();
            _camera = Camera.main;
            _audioSource = GetComponent<AudioSource>();
            _collider = GetComponent<BoxCollider2D>();
            // Toggles the flash every 0.05 s, that is 20 colour changes per second while the
            // cooldown lasts.
            InvokeRepeating(nameof(DoDamageFlash), 0, 0.05f);

            // check scene to stop player actions
            Scene currentScene = SceneManager.GetActiveScene();
            // In "EndLevel" only Run is skipped; gravity, jumping and animation keep working.
            _endScene = (currentScene.name == "EndLevel");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        UpdateAcceleration();
        if (!_endScene)
        {
            Run();
        }
        UpdateSquashAndStretch();
        if (_damageCooldown > 0f)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so both timers count down
            // in real seconds.
            _damageCooldown -= Time.deltaTime;
        }
        if(_IFrames > 0f)
        {
            _IFrames -= Time.deltaTime;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W))
        {
            Jump();
        }

        if(lowpassswitch == true)
        {
            if (lowpasslerp > 0)
            {
                lowpasslerp -= (Time.deltaTime * LowPassTurnOnSpeed);
            }
        }

        if (lowpassswitch == false)
        {
            if(lowpasslerp < 1)
            {
                lowpasslerp += (Time.deltaTime * LowPassTurnOffSpeed);
            }
        }

        // Mathf.Lerp clamps its t to 0..1, so the small overshoot past 0 or 1 from the steps above
        // has no effect.
        mixer.SetFloat("MyLowPass", Mathf.Lerp(LowPassMin, LowPassMax, lowpasslerp));
    }


    /// <summary>
    /// Handles moving the player left/right and flipping between
    /// </summary>
    void Run()
    {
        Vector3 mousePos = _camera.ScreenToWorldPoint(Input.mousePosition);
        // A positive v.x means the mouse is to the left of the player; when it is exactly 0 the
        // previous facing is kept.
        Vector3 v = transform.position - mousePos;

        //Toggle Spriterenderer flipX
        if (v.x > 0)
        {
            _facingLeft = true;
        }
        else if (v.x < 0)
        {
            _facingLeft = false;
        }

        _spriteRenderer.flipX = _facingLeft;

        // Moves the baby anchor to the side opposite the facing direction.
        if (_facingLeft)
            _babyNull.transform.localPosition = new Vector2(0.336f, 0);

        else
            _babyNull.transform.localPosition = new Vector2(-0.336f, 0);

        if (_damageCooldown > 0.3f)
        {
            return;
        }

        // run
        if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.1f)
        {
            // Looks 1 unit ahead in the input direction on the Default layer. If a wall is there,
            // the collider becomes frictionless so it does not stick to the wall, and it stays
            // that way until the horizontal input is released.
            if (Physics2D.BoxCast(transform.position, new Vector2(0.2f, 0.85f), 0, Input.GetAxis("Horizontal") > 0 ? Vector2.right : -Vector2.right, 1, LayerMask.GetMask("Default")).collider != null)
            {
                _collider.sharedMaterial = _frictionlessMat;
            }

            // Multiplying by Vector2.up keeps only the vertical velocity; x is then replaced, so
            // an axis value of 0.5 gives 5 units/s.
            _rigidbody.velocity = (_rigidbody.velocity * Vector2.up) + (Input.GetAxis("Horizontal") * _runSpeed * Vector2.right);
        }
        else
        {
            _collider.sharedMaterial = null;
        }
    }
    /// <summary>
    /// assists with Jump mechanic travel
    /// </summary>
    void UpdateAcceleration()
    {
        if (!Input.GetKey(KeyCode.Space) && !Input.GetKey(KeyCode.W))
        {
            _holdingJump = false;
        }

        _rigidbody.gravityScale = (_rigidbody.velocity.y > 0 && _holdingJump) ? upwardGravity : downwardGravity;
    }

    /// <summary>
    /// Handles the players jump mechanics
    /// </summary>
    private void Jump()
    {
        if (!_grounded)
        {
            // Buffers a press made in the air: the coroutine waits for landing and then retries.
            StartCoroutine(WaitForJump());
        }
        else
        {
            // Sets x to 0 as well; horizontal speed comes back on the next Run step.
            _rigidbody.velocity = Vector2.up * initialJumpVelocity;
            _holdingJump = true;
        }
    }

    private IEnumerator WaitForJump()
    {
        float t = 0;
        while (!_grounded)
        {
            t += Time.deltaTime;
            yield return null;
        }

        // With _JumpEarlyTime of 0.15, a press 0.1 s before landing jumps and one 0.3 s before is
        // dropped.
        if (t < _JumpEarlyTime) Jump();
    }

    private void SetGroundedState(bool state)
    {
        // Plays only on the change from airborne to grounded, not on every call.
        if (state == true && !_grounded)
            _audioSource.PlayOneShot(_landingAudio, 0.2f);

        _grounded = state;
    }

    private void UpdateSquashAndStretch()
    {
        float velY = _rigidbody.velocity.y;
        float velX = _rigidbody.velocity.x;

        if (_grounded && Mathf.Abs(velX) > 0.2)
        {
            // velX>0 != _facingLeft is true when moving the way the player faces, which picks
            // "running", and otherwise "running_back"; the next line clears the other bool.
            // Example: facing left with velX -3 sets running true and running_back false.
            _playerAnimator.SetBool("running" + ((velX > 0 != _facingLeft) ? string.Empty : "_back"), true);
            _playerAnimator.SetBool("running" + ((velX <= 0 != _facingLeft) ? string.Empty : "_back"), false);
        } else
        {
            _playerAnimator.SetBool("running", false);
            _playerAnimator.SetBool("running_back", false);
        }

        if (!_grounded)
        {          
            // In the air the player is squashed when falling and stretched when rising; between
            // -0.3 and 0.3 the scale is left as it is.
            if (velY < -0.3f)
                transform.localScale = Vector2.Lerp(transform.localScale, new Vector2(1.2f, 0.8f), 10 * Time.deltaTime);
            else if (velY > 0.3f)
                transform.localScale = Vector2.Lerp(transform.localScale, new Vector2(0.8f, 1.2f), 10 * Time.deltaTime);
        }
        else
        {
            if (Mathf.Abs(velX) > 0.2)
            {
                 // The sine wobble is then eased toward 1 by the next line in the same step, which
                 // softens it slightly.
                 transform.localScale = Vector2.Lerp(new Vector2(1.05f, 0.95f), new Vector2(0.95f, 1.05f), Mathf.Abs(Mathf.Sin(10 * Time.time)));
            }

            transform.localScale = Vector2.Lerp(transform.localScale, new Vector2(1f, 1f), 10 * Time.deltaTime);
        }

        // Assigning Vector2 values sets z to 0, so z is put back to 1 here.
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        // Touching the baby reattaches it, fades the low-pass out and grants 2.2 s of
        // invulnerability.
        if (collision.gameObject.tag == "baby")
        {
            lowpassswitch = false;
            collision.gameObject.GetComponent<BabyController>().Attach();
            _IFrames = 2.2f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "damage" && _damageCooldown <= 0 && _IFrames <= 0f)
        {
            LevelManager.Instance.HitPause(0.05f);
            // Knocks the player back at 10 units/s, directly away from the damage object's
            // position.
            _rigidbody.velocity = (transform.position - collision.transform.position).normalized * 10f;

            BabyController baby = null;
            // The low-pass only switches on if a baby exists to be knocked loose.
            if (null != (baby = GameObject.FindObjectOfType<BabyController>()))
            {
                lowpassswitch = true;
                baby.Detach();
            }

            _damageCooldown = 1f;
        }
    }

    private void DoDamageFlash()
    {
        // Once the cooldown ends the colour is forced back to white, whatever the toggle state
        // was.
        if(_damageCooldown <= 0)
        {
            _spriteRenderer.material.color = Color.white;
            return;
        }

        _damageFlashToggle = !_damageFlashToggle;
        _spriteRenderer.material.color = _damageFlashToggle ? Color.white : Color.red;
    }

}
