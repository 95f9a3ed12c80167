/*
 * Runs the closing scene: the screen fades in, and the player is walked right until reaching this
 * trigger. The player then squashes, vanishes and is replaced by this object's sprite. A separate
 * coroutine, started alongside, holds nine seconds after the fade-in, then fades out and loads
 * Level1 regardless of the player's progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EndCutsceneManager : MonoBehaviour
{
    private SpriteRenderer _spriteRenderer;

    [SerializeField] private Rigidbody2D _playerRb;

    private bool _stopPlayer = false;

    [SerializeField] private SpriteRenderer _fadeMask;

    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(EndGame());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && _stopPlayer == false)
        {
            _stopPlayer = true;
            StartCoroutine(StopPlayer());
        }
    }

    private void Update()
    {
        // Overrides the player's velocity every frame until the trigger sets the flag, so the
        // player cannot steer.
        if(_stopPlayer == false)
        {
            _playerRb.velocity = new Vector2(1.5f, 0);
        }
    }

    IEnumerator StopPlayer()
    {
        _playerRb.velocity = new Vector2(0, 0);
        yield return new WaitForSeconds(0.1f);
        _playerRb.gameObject.GetComponent<PlayerContoller>().enabled = false;
        yield return new WaitForSeconds(1f);
        float t = 0;
        // Since t advances 0.06 per step, one full sine cycle takes about 105 steps, each lasting
        // at least one frame.
        while (t < 2 * Mathf.PI)
        {
            yield return new WaitForSeconds(0.001f);
            t += 0.06f;

            _playerRb.gameObject.transform.localScale = Vector2.Lerp(new Vector2(1.05f, 0.95f), new Vector2(0.8f, 1.2f), Mathf.Sin(t) * 0.5f + 0.5f);
            _playerRb.gameObject.transform.localScale = new Vector3(_playerRb.gameObject.transform.localScale.x, _playerRb.gameObject.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(1f);
        Destroy(_playerRb.gameObject);
        _spriteRenderer.enabled = true;
    }

    IEnumerator EndGame()
    {
        //fade in from black
        while (_fadeMask.color.a > 0.01f)
        {
            // Starting from full alpha, this reaches near zero in about ten steps.
            _fadeMask.color = new Color(0, 0, 0, _fadeMask.color.a - 0.1f);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(9f);

        //end the scene
        while (_fadeMask.color.a < 0.99f)
        {
            _fadeMask.color = new Color(0, 0, 0, _fadeMask.color.a + 0.1f);
            yield return new WaitForSeconds(0.03f);
        }       

        SceneManager.LoadScene("Level1");
    }
}
