/*
 * Rotates the basket wheel from a drag around the screen center and reports which basket or gap
 * lies at a given angle. Update records press and release, FixedUpdate turns the wheel while the
 * press is held, and both skip while paused or in CLASSIC. CLOCKWISE and COUNTERCLOCKWISE modes
 * drop motion in the other direction. The circle is split into slots of _basketGapRadialAngle,
 * each a basket followed by a gap of _gapRadialAngle, and basket colors repeat every four slots.
 */
using UnityEngine;

public class WheelController : MonoBehaviour 
{
    
    private bool _debugMode = false;

    /// <summary>
    /// Width of one basket plus its gap; 22.5 makes 16 slots in 360 degrees.
    /// </summary>
    [SerializeField]
    float _basketGapRadialAngle = 22.5f; //22.5f for 16 segments. 

    const float NUMBASKETS = 16f;

    [SerializeField]
    float _gapRadialAngle = 1f; //the gap between baskets, as a radial angle.

    float _basketRadialAngle;

    [SerializeField]
    BasketScript[] _baskets;

    public BasketScript[] baskets
    {
        get
        {
            return _baskets;
        }
    }

    private BasketScript[] _basketsBackup;


    Vector2 _touchStartPos = new Vector2();
    Vector2 _currentTouchPos = new Vector2();
    Vector2 _oldTouchPos;
    bool _touching = false;
    Vector2 CENTEROFSCREEN = new Vector2(0.5f, 0.5f);

    float _rotationDelta;

    

    void Awake()
    {
        // With the defaults, a basket covers 21.5 degrees of each 22.5-degree slot.
        _basketRadialAngle = _basketGapRadialAngle - _gapRadialAngle;

        _startRotation = transform.rotation;

        _basketsBackup = _baskets;
            Debug.Log(_basketsBackup[0].name);
    }

    #region Command Pattern

    GameState _gameState;

    #endregion

    Quaternion _startRotation;
    // Use this for initialization
	void Start () 
    {
        _gameState = GameState.GetInstance();
        _gameState.onGameStart.AddListener(ResetRotation);
	}

    private void ResetRotation()
    {
        transform.rotation = _startRotation;
    }

    // Update is called once per frame
    void Update () 
    {
        if (_gameState.isPaused || _gameState.gameMode == GameMode.CLASSIC)
        {
            return;
        }
        handleInput();
    }

    private void FixedUpdate()
    {
        if (_gameState.isPaused || _gameState.gameMode == GameMode.CLASSIC)
        {
            return;
        }
        handleMovement();
    }

    private void handleInput()
    {
        if (Input.GetMouseButtonUp(0))
        {
            _touching = false;
        }
        else if (Input.GetMouseButtonDown(0))
        {
            _touching = true;
            _touchStartPos.x = Input.mousePosition.x / Screen.width;
            _touchStartPos.y = Input.mousePosition.y / Screen.height;
            // Setting the current position to the start position keeps the first movement frame
            // from comparing against a stale release point.
            _currentTouchPos = _touchStartPos;
            _rotationDelta = 0;
        }
    }

    private void handleMovement()
    {
        if (_touching)
        {
            _oldTouchPos = _currentTouchPos;
            _currentTouchPos.x = Input.mousePosition.x / Screen.width;
            _currentTouchPos.y = Input.mousePosition.y / Screen.height;

            Vector3 rot = transform.localEulerAngles;
            rot.y = rot.y % 360;

            // Vector2.Angle is unsigned, 0 to 180 degrees from straight down, so the direction of
            // turning is recovered from which half of the screen the touch is on.
            float oldAngle = Vector2.Angle(_oldTouchPos - CENTEROFSCREEN, Vector2.down) % 360;
            float currentAngle = Vector2.Angle(_currentTouchPos - CENTEROFSCREEN, Vector2.down) % 360;

            //now we devise from these angles in which direction we are rotating.

            _rotationDelta = currentAngle - oldAngle;
            // Example: a touch on the left half moving from 30 to 40 degrees adds 10 to the
            // wheel's yaw, while the same change on the right half subtracts 10.
            _rotationDelta *= _currentTouchPos.x > 0.5f ? -1f : 1f;
            switch (_gameState.gameMode)
            {
                case GameMode.WHEEL:
                    break;
                case GameMode.CLOCKWISE:
                    if (_rotationDelta < 0)
                    {
                        //we're rotating counter-clockwise
                        _rotationDelta = 0;
                    }
                    break;
                case GameMode.COUNTERCLOCKWISE:
                    if (_rotationDelta > 0)
                    {
                        //we're rotating clockwise
                        _rotationDelta = 0;
                    }
                    break;
            }

                rot.y += _rotationDelta % 360;

            transform.localEulerAngles = rot;
        }
    }

    public BulletType GetWheelColor()
    {
        float currentAngle = transform.localEulerAngles.y;

        // No wrap is needed because localEulerAngles.y stays within 0 to 360. For example, 50
        // degrees gives slot 2 with 5 degrees into it, so basket color 2.
        int basketIndex = (int)(currentAngle / _basketGapRadialAngle);

        float angleInBasket = currentAngle - _basketGapRadialAngle * basketIndex;
        // The boundary counts as basket: 44 degrees is 21.5 into slot 1 and is a basket, while
        // 44.5 is 22 in and is a gap.
        if (angleInBasket <= _basketRadialAngle)
        {
            //we're located on a basket instead of on a gap
            return getBasketColor(basketIndex);
        }
        else
        {
            return BulletType.GAP;
        }
        
    }

    public BasketScript GetBasketAt(float angle)
    {
        float currentAngle = transform.localEulerAngles.y + angle;
        // Wraps negative sums from TurretController into 0 to 360, so with 22.5-degree slots the
        // index runs from 0 to 15 and _baskets needs an entry for each.
        currentAngle = MathUtils.UnsignedModulo(currentAngle, 360);

        int basketIndex = (int)(currentAngle / _basketGapRadialAngle);

        float angleInBasket = currentAngle - _basketGapRadialAngle * basketIndex;

        if (angleInBasket <= _basketRadialAngle)
        {
            return _baskets[basketIndex];
        }
        else
        {
            // Null signals a gap, so callers must check for it.
            return null;
        }

    }

    public void ResetWheel()
    {
        // Reactivates every direct child of the wheel and clears isHidden on every basket in the
        // array.
        foreach (Transform baskParent in transform)
        {
            baskParent.gameObject.SetActive(true);
        }
        foreach (BasketScript baskScript in _baskets)
        {
            baskScript.isHidden = false;
        }

    }


    private BulletType getBasketColor(int basketIndex)
    {
        // Colors cycle every four slots: slot 5 and slot 1 both give (BulletType)1.
        return (BulletType) (basketIndex % 4);
    }
}
