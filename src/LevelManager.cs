/*
 * Holds the ammo count, a countdown that reloads the active scene when it reaches zero, and
 * checkpoints that spawn copies of enemies as the player's x passes each one in turn. Awake makes
 * the newest instance the static Instance. StartTimer and StopTimer drive the countdown, and
 * HitPause freezes game time for a span of real time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public int ammoCount = 30;

    [SerializeField] private float _babyTime = 10f;
    [SerializeField] private checkpoint[] _checkpoints = { };

    private float _timer;
    private bool _timerRunning = false;
    private int _nextCheckpoint = 0;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (_timerRunning)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                _timerRunning = false;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                return;
            }
        }

        // Only one checkpoint is taken per frame, in array order, so locations must ascend; a
        // player who passes two at once triggers them on successive frames.
        if (_nextCheckpoint < _checkpoints.Length && PlayerContoller.ActivePlayer != null
            && PlayerContoller.ActivePlayer.transform.position.x >= _checkpoints[_nextCheckpoint].location)
        {
            checkpoint reached = _checkpoints[_nextCheckpoint++];
            for (int i = 0; i < reached.enemies.Length; i++)
            {
                Instantiate(reached.enemies[i], reached.spawnLocations[i], Quaternion.identity);
            }
        }
    }

    public bool QueryForAmmo()
    {
        if (ammoCount <= 0) return false;

        ammoCount--;
        return true;
    }

    public void StartTimer()
    {
        _timer = _babyTime;
        _timerRunning = true;
    }

    public void StopTimer()
    {
        _timerRunning = false;
    }

    public void HitPause(float seconds)
    {
        StartCoroutine(Co_HitPause(seconds));
    }

    IEnumerator Co_HitPause(float seconds)
    {
        Time.timeScale = 0;
        // The wait runs in real time, since a wait in game time would never end while timeScale is
        // 0.
        yield return new WaitForSecondsRealtime(seconds);
        Time.timeScale = 1;
    }
}
