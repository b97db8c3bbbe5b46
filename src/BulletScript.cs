/*
 * Moves a ball in two timed legs. First it flies from where it spawned to the cannon. Once fired,
 * it flies from the cannon along the cannon's forward direction, for the wheel's radius. When each
 * leg ends, the same frame either fires the ball or judges it on the basket found from the yaw
 * saved at firing. A wrong basket ends the game. A right one scores, spawns a splat, may hide the
 * basket's segment and destroys the ball. Paused frames freeze the flight.
 */
using UnityEngine;

/// <summary>
/// A ball of one colour: it flies into the cannon, is fired out to the wheel's rim and is judged on the basket there.
/// </summary>
public class BulletScript : MonoBehaviour
{
    [SerializeField]
    private Material[] _materials;

    [SerializeField]
    private DoSplat _splatPrefab;

    /// <summary>
    /// This stays RED (0) unless AssignBulletType is called, and land indexes _materials with it.
    /// </summary>
    private BulletType _type;

    private BulletTracker _canon;

    private WheelController _wheel;

    /// <summary>
    /// _from, _to, _elapsed and _duration describe the current leg and are reset when the ball
    /// fires. _fired tells which leg is running.
    /// </summary>
    private Vector3 _from;
    private Vector3 _to;
    private float _elapsed;
    private float _duration;
    private bool _fired;
    private float _yaw;

    public void AssignBulletType(BulletType type)
    {
        _type = type;
        GetComponent<Renderer>().sharedMaterial = _materials[(int)type];
    }

    private void Start()
    {
        // Each lookup returns the first match among active objects in scene order, not a cannon or
        // wheel tied to the ball's spawner.
        _canon = FindObjectOfType<BulletTracker>();
        _wheel = FindObjectOfType<WheelController>();
        _from = transform.position;
        _to = _canon.transform.position;
        _duration = GameState.GetInstance().canonLerpDuration;
    }

    private void Update()
    {
        GameState gameState = GameState.GetInstance();
        // Returning before _elapsed grows holds the ball where it is until the pause ends.
        if (gameState.isPaused)
        {
            return;
        }

        _elapsed += Time.deltaTime;
        // Lerp clamps t to 1, so a frame that overshoots puts the ball exactly on _to. For
        // example, with a duration of 1 and _elapsed at 1.0167, the ball sits at the cannon.
        transform.position = Vector3.Lerp(_from, _to, _elapsed / _duration);
        // The frame in which the leg completes also fires or lands the ball, so no frame is spent
        // resting at _to.
        if (_elapsed < _duration)
        {
            return;
        }

        if (_fired)
        {
            land(gameState);
        }
        else
        {
            fire(gameState);
        }
    }

    private void fire(GameState gameState)
    {
        _canon.RemoveClosestBullet();
        _fired = true;
        _elapsed = 0f;
        // The yaw is saved at firing, so turning the cannon while the ball flies does not change
        // the basket it is judged on.
        _yaw = _canon.transform.rotation.eulerAngles.y;
        // The rim is basket 0's distance from the wheel's centre, which is WheelRadius in the
        // scene built in code.
        float rim = Vector3.Distance(_wheel.transform.position, _wheel.baskets[0].transform.position);
        _from = _canon.transform.position;
        _to = _from + _canon.transform.forward * rim;
        // In hitscan mode, the time follows from the speed. For example, a rim of 4 and a speed of
        // 20 give 0.2 s.
        _duration = gameState.launchMode == LaunchMode.LERP ? gameState.shootLerpDuration : rim / gameState.hitscanSpeed;
    }

    private void land(GameState gameState)
    {
        // The flight's yaw turned into the wheel's frame, as TurretController does.
        BasketScript basket = _wheel.GetBasketAt((180 - _yaw) % 360);
        // C#'s % keeps the dividend's sign, so a yaw of 180 asks for angle 0, while a yaw of 200
        // asks for −20. A missing or hidden basket always fails. Classic mode compares the
        // basket's material with the ball's, and the other modes compare the wheel's colour with
        // the ball's type.
        bool ownColour = basket && !basket.isHidden && (gameState.gameMode == GameMode.CLASSIC
            ? basket.GetComponent<Renderer>().sharedMaterial == _materials[(int)_type]
            : _wheel.GetWheelColor() == _type);
        if (!ownColour)
        {
            gameState.GameOver();
            return;
        }

        gameState.score++;
        DoSplat splat = Instantiate(_splatPrefab, transform.position, Quaternion.identity);
        splat.directionOfBullet = _to - _from;
        splat.bullet = gameObject;
        splat.matBall = _materials[(int)_type];
        splat.matBasket = basket.GetComponent<Renderer>().sharedMaterial;
        // The explosion reuses the basket's own material.
        splat.matBasketExplode = splat.matBasket;
        if (gameState.gameMode == GameMode.EXPLODE)
        {
            basket.isHidden = true;
            // The basket's parent, its segment, is deactivated. The flag lets later balls fail on
            // the empty spot.
            basket.transform.parent.gameObject.SetActive(false);
        }
        Destroy(gameObject);
    }
}
