/*
 * Holds the single game-wide state object: settings persisted in PlayerPrefs, pause and game-over
 * flags, the score, and a spawn interval that shrinks as the score rises. Other components fetch
 * it through GetInstance and react to its onScoreUpdated, onGameStart and onGameOver events. A run
 * goes NewGame, then StartGame to unpause; GameOver pauses at once, explodes the remaining bullets
 * and raises onGameOver two seconds later, while Continue resumes the same run after one second.
 * setGameMode swaps between the wheel level and the turret level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A parameterless UnityEvent subclass, marked serializable so the events can be wired in the
/// Inspector.
/// </summary>
[System.Serializable]
public class GameStateEvent : UnityEvent
{

}


public class GameState : MonoBehaviour {

    private bool _debugMode = false;

    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own GameObject.
    /// </summary>
    private static GameState _instance;

    [SerializeField]
    private float _lerpDurationTowardsCanon;

    [SerializeField]
    private LaunchMode _launchMode;

    /// <summary>
    /// Seconds between bullet waves at the start of a run; SpawnManager spawns when its timer
    /// passes spawnFrequency, so a smaller value means faster waves.
    /// </summary>
    [SerializeField]
    private float _baseSpawnFrequency = 3f;

    [SerializeField]
    private float _maxSpawnFrequency = 0.2f;

    [SerializeField]
    private float _shootLerpDuration = 1f;

    [SerializeField]
    private float _hitscanSpeed = 30f;

    /// <summary>
    /// Each time the score is a multiple of this value, the wave interval is divided by
    /// _progressionMultiplier.
    /// </summary>
    [SerializeField]
    private float _progressionInterval = 3f;

    [SerializeField]
    private float _progressionMultiplier = 1.1f;

    [SerializeField]
    private GameMode _currentGameMode;

    [SerializeField]
    private GameObject _wheelLevel;

    [SerializeField]
    private GameObject _turretLevel;

    [SerializeField]
    private Transform _gameOverParticles;

    private AudioController _audioController;

    private bool _allowMusic = true;
    private bool _allowSFX = true;
    private bool _allowVibration;

    private int _numGamesSinceAd = 0;

    public float spawnFrequency
    {
        get
        {
            return _spawnFrequency;
        }

        set
        {
            _spawnFrequency = value;
        }
    }

    private float _spawnFrequency;

    public float hitscanSpeed
    {
        get
        {
            return _hitscanSpeed;
        }

    }

    private float _offsetAngle;

    public float bulletOffsetAngle
    {
        get
        {
            return _offsetAngle;
        }

        set
        {
            _offsetAngle = value;
        }
    }

    private int _currentSessionScore = 0;
    private int _highScore;

    private bool _gameOver = false;
    public bool isGameOver
    {
        get
        {
            return _gameOver;
        }
    }

    
    private bool _pause = true;

    #region Command Pattern
    #region Event declarations

    [SerializeField]
    public GameStateEvent onScoreUpdated;

    [SerializeField]
    public GameStateEvent onGameStart;

    [SerializeField]
    public GameStateEvent onGameOver;


    #endregion

    public bool musicEnabled
    {
        get
        {
            return _allowMusic;
        }
        set
        {
            // Each setting is saved as 1 or 0 and written to disk straight away; only the music
            // setter notifies the AudioController.
            PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
            _allowMusic = value;
            _audioController.onAudioSettingsUpdated();
        }
    }

    public bool SFXEnabled
    {
        get
        {
            return _allowSFX;
        }
        set
        {
            PlayerPrefs.SetInt("SFXEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
            _allowSFX = value;
        }
    }

    public bool vibrationEnabled
    {
        get
        {
            return _allowVibration;
        }
        set
        {
            PlayerPrefs.SetInt("VibrationEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
            _allowVibration = value;

            if (_allowVibration)
            {
                Handheld.Vibrate();
            }
        }
    }

    public float shootLerpDuration { get { return _shootLerpDuration; } }
    public float canonLerpDuration { get { return _lerpDurationTowardsCanon; } }

    public LaunchMode launchMode { get { return _launchMode; } }

    public bool isPaused
    {
        get
        {
            return _pause;
        }
    }

    private bool _gameStarted;
    public bool gameStarted
    {
        get
        {
            return _gameStarted;
        }
    }

    private bool _hasContinued;
    public bool watchedAdThisRun
    {
        get
        {
            return _hasContinued;
        }
        set
        {
            _hasContinued = value;
        }
    }

    public GameMode gameMode
    {
        get
        {
            return _currentGameMode;
        }
        set
        {
            // Setting the same mode again is ignored, so the levels and the score change only on a
            // real switch.
            if (value != _currentGameMode)
            {
                setGameMode(value);
            }
        }
    }

    public int score { get {
            return _currentSessionScore;
        }

        set
        {
            _currentSessionScore = value;
            // This is int % float. With an interval of 3 and a multiplier of 1.1, scores 3, 6 and
            // 9 turn a 3 s interval into about 2.73, 2.48 and 2.25 s, clamped at
            // _maxSpawnFrequency; a score of 0 also matches.
            if (_currentSessionScore % _progressionInterval == 0) //every _progressionInterval scored bullets, increase difficulty.
            {
                _spawnFrequency *= 1f / _progressionMultiplier;
                if (_spawnFrequency < _maxSpawnFrequency)
                {
                    _spawnFrequency = _maxSpawnFrequency;
                }
            }
            onScoreUpdated.Invoke();
        }
    }

    public int highScore
    {
        get
        {
            return _highScore;
        }
        set
        {
            _highScore = value;
        }
    }


    #endregion

    private void Awake()
    {
        // Singleton guard: a duplicate is destroyed, leaving the first instance and its settings
        // in place.
        if (_instance)
        {
            if (_debugMode)
            {
                Debug.LogWarning("Instance of GameState already exists, destroying new instance object!");
            }
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            // Missing keys default to 1, so every setting starts enabled.
            _allowSFX = PlayerPrefs.GetInt("SFXEnabled", 1) != 0;
            _allowMusic = PlayerPrefs.GetInt("MusicEnabled", 1) != 0;
            _allowVibration = PlayerPrefs.GetInt("VibrationEnabled", 1) != 0;


            _audioController = this.gameObject.GetComponent<AudioController>();

            _spawnFrequency = _baseSpawnFrequency;
        }
    }

    private void Start()
    {
        // Called directly rather than through gameMode, so the levels are set even when the
        // serialized mode is already CLASSIC.
        setGameMode(GameMode.CLASSIC);
    }
    
    private IEnumerator explodeBullet(GameObject bullet, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        Transform particles = Instantiate(_gameOverParticles, bullet.transform.position, Quaternion.identity);
        // The burst takes the bullet's material color and is destroyed 3.75 s after it spawns,
        // while the bullet is destroyed at once.
        particles.GetComponent<ParticleSystem>().startColor = bullet.GetComponent<Renderer>().material.color;
        Destroy(particles.gameObject, 3.75f);
        Destroy(bullet);
        
    }

    public void GameOver ()
    {
        float delay = 0.25f;
        // Bullets pop one after another, 0.25 s apart: the first at 0.25 s, the second at 0.5 s,
        // and so on.
        foreach (GameObject bullet in GameObject.FindGameObjectsWithTag("Bullet"))
        {
            StartCoroutine(explodeBullet(bullet, delay));
            delay += 0.25f;
        }

        // Expects a SpawnManager in the scene; resetting it makes the next run open with a yellow
        // bullet.
        FindObjectOfType<SpawnManager>().Reset();
        _numGamesSinceAd++;
        _gameOver = true;
        _pause = true;
        if (_currentSessionScore > _highScore)
        {
            _highScore = _currentSessionScore;
        }

        

        if (_allowVibration)
        {
            Handheld.Vibrate();
        }
        // onGameOver fires two seconds later, which gives the staggered explosions time to play.
        Invoke("invokeGameOver", 2f);
    }

    private void invokeGameOver()
    {
        // Depends on the wheel level's hierarchy: the first child of its second child must carry
        // the WheelController.
        _wheelLevel.transform.GetChild(1).transform.GetChild(0).GetComponent<WheelController>().ResetWheel();
        onGameOver.Invoke();
    }

    public void StartGame ()
    {
        _pause = false;
        _gameStarted = true;
    }

    public void NewGame ()
    {
        // Clearing the flag stops DisplayPlayButton from hiding itself. Because _gameStarted is
        // false, UnpauseGame does nothing until StartGame runs.
        _hasContinued = false;
        _gameOver = false;
        _gameStarted = false;
        // Going through the score setter raises onScoreUpdated. Its progression step also fires at
        // 0, and the next line undoes that by restoring the base interval.
        score = 0;
        _spawnFrequency = _baseSpawnFrequency;
        onGameStart.Invoke();
    }

    public void Continue()
    {
        _gameOver = false;
        // Keeps _gameStarted and the spawn interval from the ended run, so UnpauseGame succeeds
        // after the one-second delay.
        _hasContinued = true;
        onGameStart.Invoke();

        Invoke("UnpauseGame", 1f);
    }

    public void PauseGame ()
    {
        _pause = true;
    }

    public void UnpauseGame ()
    {
        // Ignored before StartGame and after GameOver, so unpausing cannot revive an ended run.
        if(_gameStarted && !_gameOver)
        { 
            _pause = false;
        }
    }

    public static GameState GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Public, and bypasses the equality check in the gameMode setter; it also zeroes the score
    /// without raising onScoreUpdated or running the progression step.
    /// </summary>
    public void setGameMode(GameMode newMode)
    {
        switch (newMode)
        {
            case GameMode.WHEEL:
            case GameMode.CLOCKWISE:
            case GameMode.COUNTERCLOCKWISE:
            case GameMode.EXPLODE:
                ////turn on wheel
                _wheelLevel.SetActive(true);
                _turretLevel.SetActive(false);
                break;

            case GameMode.CLASSIC:
                ////turn off wheel
                _wheelLevel.SetActive(false);
                _turretLevel.SetActive(true);
                break;
        }
        _currentGameMode = newMode;
        _currentSessionScore = 0;
    }
}
