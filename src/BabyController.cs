/*
 * Drives a single baby that rides on a parent transform until detached, then drifts as a physics
 * body until reattached. Detach and Attach switch physics simulation, audio, the animator bubble
 * flag and the level timer together. A one-second cooldown coroutine started by Detach moves the
 * object to another layer and blocks reattaching. Update eases the attached baby back to its
 * anchor, or wobbles its scale while detached.
 */
using System.Collections;
using UnityEngine;

public class BabyController : MonoBehaviour
{
    public static BabyController Instance;

    public bool _attachedToMom = true;

    private Rigidbody2D _rigidBody;
    private Collider2D _collider;

    [SerializeField] private Transform _babyNull;

    [SerializeField] private bool _lostCoolDown = false;

    private AudioSource _audioSource;
    [SerializeField] private AudioClip _audioCollectBaby;

    [SerializeField] private Animator _babyAnimator;

    private bool _clearCollisionMaskFlag = false;

    private void Start()
    {
        // The first instance to start becomes the shared one; any later duplicate destroys its own
        // object.
        if (Instance == null)
        {
            Instance = this;
            _rigidBody = GetComponent<Rigidbody2D>();
            _rigidBody.simulated = false;
            _collider = GetComponent<Collider2D>();
            _audioSource = GetComponent<AudioSource>();
            // Picks a new random heading every 2.5 seconds; while attached the body is not
            // simulated, so the velocity has no visible effect.
            InvokeRepeating(nameof(ChangeDirection), 0, 2.5f);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Detach()
    {
        if (!_attachedToMom) return;

        _audioSource.Play();
        transform.parent = null;
        ChangeDirection();
        _rigidBody.simulated = true;
        _lostCoolDown = true;
        transform.localScale = Vector3.one * 0.4076f;
        _attachedToMom = false;
        LevelManager.Instance.StartTimer();
        _babyAnimator.SetBool("bubble", true);

        StartCoroutine(Co_LostCoolDown());
    }

    public void Attach()
    {
        // Refuses during the one-second window after Detach, so the baby cannot be recollected the
        // instant it is released.
        if (_lostCoolDown) return;

        _audioSource.Stop();
        _babyAnimator.SetBool("bubble", false);
        LevelManager.Instance.StopTimer();

        _rigidBody.simulated = false;
        _audioSource.PlayOneShot(_audioCollectBaby);
        _attachedToMom = true;
        transform.parent = _babyNull;

        StartCoroutine(Co_WaitForPop());
    }

    IEnumerator Co_WaitForPop()
    {
        yield return new WaitForSeconds(0.2f);
        LevelManager.Instance.HitPause(0.01f);
        transform.localScale = Vector3.one * 0.4076f;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
            Detach();

        if (_attachedToMom)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, Time.deltaTime * 5);

            transform.localScale = Vector2.Lerp(transform.localScale, new Vector2(0.4076f, 0.4076f), 2 * Time.deltaTime);
        }
        else
        {
            // Both endpoints average to 0.4076, the resting scale, so the wobble squashes and
            // stretches around it; the absolute sine of 6t repeats about every 0.52 seconds.
            transform.localScale = Vector2.Lerp(new Vector2(0.4576f, 0.3576f), new Vector2(0.3576f, 0.4576f), Mathf.Abs(Mathf.Sin(6 * Time.time)));
        }

        // Assigning a Vector2 leaves z at 0, so it is reset to 1 here.
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
    }

    IEnumerator Co_LostCoolDown()
    {
        gameObject.layer = LayerMask.NameToLayer("Baby2");
        yield return new WaitForSeconds(1);
        gameObject.layer = LayerMask.NameToLayer("Baby");
        _clearCollisionMaskFlag = true;
        _lostCoolDown = false;
    }

    private void ChangeDirection()
    {
        _rigidBody.velocity = Random.insideUnitCircle.normalized * 3;
    }
}
