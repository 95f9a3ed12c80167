/*
 * Fires projectiles from a gun that follows the player's facing while the left mouse button is
 * held and the level reports ammo available. A repeating Shoot call checks the input flag set in
 * Update, spawns the bullet and muzzle flash, and applies recoil to the gun, camera and player
 * body. Update then eases the gun back to its rest position.
 */
using UnityEngine;

public class BasicGunController : MonoBehaviour
{
    private CamEffects _camEffects;

    [SerializeField] private GameObject _explosionPrefab;
    [SerializeField] private GameObject _muzzlePrefab;

    private AudioSource _audioSource;
    [SerializeField] private AudioClip _gunShotSound;
    [SerializeField] private AudioClip _clipSound;

    private bool _isShooting = false;

    [SerializeField] private GameObject _projectilePrefab;

    [SerializeField] private SpriteRenderer _playerSprite;
    private SpriteRenderer _spriteRenderer;

    private void Start()
    {
        // At most ten attempts per second; Shoot itself returns early when the button is up.
        InvokeRepeating("Shoot", 0, 0.1f);
        _camEffects = FindObjectOfType<CamEffects>();

        _audioSource = GetComponent<AudioSource>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        _isShooting = Input.GetKey(KeyCode.Mouse0);

        transform.localPosition = Vector2.Lerp(transform.localPosition, Vector3.zero, 10 * Time.deltaTime);

        _spriteRenderer.flipX = _playerSprite.flipX;
    }

    private void Shoot()
    {
        if (!_isShooting) return;
        if (LevelManager.Instance.QueryForAmmo() == false) return;

        _audioSource.PlayOneShot(_gunShotSound, 0.3f);

        // For the last few rounds, a temporary low-pitched source plays the clip sound and is
        // removed after 3 seconds.
        if (LevelManager.Instance.ammoCount <= 3)
        {
            AudioSource clip = gameObject.AddComponent<AudioSource>();
            Destroy(clip, 3f);
            clip.pitch = 0.25f;
            clip.PlayOneShot(_clipSound, 0.7f);
        }

        // A random vertical offset of up to 0.3 either way spreads the shots.
        GameObject bullet = Instantiate(_projectilePrefab, transform.position + Vector3.up * Random.Range(0.3f, -0.3f), Quaternion.identity);

        if (!_spriteRenderer.flipX) bullet.GetComponent<SpriteRenderer>().flipX = true;

        bullet.GetComponent<Rigidbody2D>().velocity = (_playerSprite.flipX ? - Vector2.right : Vector2.right) * 30;
        Destroy(bullet, 3f);

        transform.localPosition = new Vector2(_playerSprite.flipX ? 0.2f : -0.2f, 0);
        
        if(null != _camEffects)
        {
            _camEffects.Kick(_playerSprite.flipX ? 0.1f : -0.1f);
        }

        Vector3 muzzlePos = Random.insideUnitSphere * 0.4f;
        muzzlePos.z = 0.0f;

        // With z zeroed and x forced to ±1, halving places the flash 0.5 units ahead with up to
        // 0.2 units of vertical jitter.
        muzzlePos.x = _spriteRenderer.flipX ? -1 : 1;

        Instantiate(_muzzlePrefab, transform.position + muzzlePos/2, Quaternion.Euler(0, 0, Random.Range(0, 360)));

        Rigidbody2D parentBody = transform.root.GetComponent<Rigidbody2D>();
        // Pushes the root body at 4 units per second opposite the shot direction, keeping its
        // vertical speed.
        parentBody.velocity = new Vector2(_playerSprite.flipX ? 4 : -4, parentBody.velocity.y);
    }
}
