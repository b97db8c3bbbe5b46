/*
 * Spawns bullets from this object's child transforms on a timer that runs only while GameState is
 * unpaused, using GameState.spawnFrequency as the interval. Each wave is one bullet by default.
 * The first bullet after a reset is yellow, and later ones get a random color with at most three
 * identical rolls in a row. New bullets are handed to the BulletTracker when one is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour {

    [SerializeField]
    private bool _debugMode = false;

    #region Command Pattern

    GameState _gameState;

    #endregion

    float _spawntimer = 0f;

    private bool _firstShot = true;

    List<Transform> _spawnPoints = new List<Transform>();

    [SerializeField]
    Transform _bulletPrefab;

    [SerializeField]
    BulletTracker _bulletTracker;

    public void Reset()
    {
        // Setting the timer to the interval means a wave comes on the first unpaused frame, unless
        // the interval grows first. If NewGame restores the base 3 s from, say, 2 s, the wait is
        // about 1 s.
        _spawntimer = _gameState.spawnFrequency;
        _firstShot = true;
    }

    private void Start()
    {
        _gameState = GameState.GetInstance();
        _spawntimer = _gameState.spawnFrequency;

        foreach (Transform t in this.transform)
        {
            _spawnPoints.Add(t);
        }
    }

    private void Update()
    {
        if (_gameState.isPaused)
        {
            return;
        }

        _spawntimer += Time.deltaTime;

        // The comparison is strictly greater, and the timer restarts at 0 rather than carrying
        // over the excess.
        if (_spawntimer > _gameState.spawnFrequency)
        {
            _spawntimer = 0;
            spawnBulletWave();
            if (_debugMode)
            {
                Debug.Log("spawning new wave");
            }

            
        }
    }

    int _lastBullet = 0;
    int _numSameBullets = 0;

    private void spawnBulletWave(int maxBullets = 1)
    {
        List<Transform> chosenSpawnPoints = new List<Transform>(this._spawnPoints);
        for (int i = 0; i < maxBullets; i++)
        {
            int randomSpawnNum = Random.Range(0, chosenSpawnPoints.Count);
            Transform newBullet = Instantiate(_bulletPrefab, chosenSpawnPoints[randomSpawnNum].position, Quaternion.identity);

            if (_firstShot)
            {
                _firstShot = false;
                newBullet.GetComponent<BulletScript>().AssignBulletType(BulletType.YELLOW);
            }
            else
            {
                newBullet.GetComponent<BulletScript>().AssignBulletType(pickBulletColor());
            }

            if (_bulletTracker)
            {
                _bulletTracker.AddBullet(newBullet.gameObject);
            }

            

            if (_debugMode)
            {
                Debug.Log("Spawning bullet at point: " + chosenSpawnPoints[randomSpawnNum].name +
                " at position: " + chosenSpawnPoints[randomSpawnNum].position);
            }
        }
    }

    private BulletType pickBulletColor()
    {
        // Random.Range with ints excludes the upper bound, so the rolls are 0 to 3.
        int random = Random.Range(0, 4);

        // Trace: rolling 2 after a 2 with a count of 2 turns the roll into 3 and resets the count.
        // A bumped 3 becomes 4, which returns RED and records 0 as the last roll.
        if (random == _lastBullet)  //if the same bullet, check how many of that type we've had in a row.
        {
            if (_numSameBullets < 2)
            {
                _numSameBullets++;
            }
            else
            {
                random++;   //not the same anymore!
                _numSameBullets = 0;
                _lastBullet = random % 4;
            }
        }
        else
        {
            _lastBullet = random;
            _numSameBullets = 0;
        }


        if (random >= 4)
        {
            return BulletType.RED;
        }
        else
        {
            return (BulletType)random;
        }
    }
}
