/*
 * Aims the turret at the wheel basket under a click while the game is unpaused. The click becomes
 * a yaw around the turret, which is mapped into the wheel's angle space and looked up with
 * WheelController.GetBasketAt. A hit rotates the turret toward that basket's center, a gap plays
 * the wrong-color sound, and each game start restores the rotation captured in Start.
 */
using UnityEngine;

public class TurretController : MonoBehaviour {

    #region Command Pattern

    GameState _gameState;

    #endregion

    Quaternion _startRotation;
    [SerializeField]
    WheelController _wheel;
    // Use this for initialization
    void Start ()
    {
        _gameState = GameState.GetInstance();
        _startRotation = transform.rotation;
        _gameState.onGameStart.AddListener(ResetRotation);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (_gameState.isPaused)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 direction = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)) - transform.position;
            // Flattened to the horizontal plane so that only the yaw is kept.
            direction.y = 0;
            Quaternion q = Quaternion.LookRotation(direction, Vector3.up);

            float angle = q.eulerAngles.y;

            // C# % keeps the sign, so a yaw of 270 gives -90 and a yaw of 90 gives 90; GetBasketAt
            // wraps the sum into 0 to 360.
            angle = (180 - angle) % 360; //there's an offset for the wheel.

            BasketScript basket = _wheel.GetBasketAt(angle);
            if (basket)
            {
                Vector3 targetVector = basket.GetComponent<Renderer>().bounds.center;
                direction = targetVector - transform.position;
                direction.y = 0;
                transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
            else 
                Camera.main.GetComponent<AudioFXPlayer>().PlaySound(AudioFXOrder.HITWRONGCOLOR);
        }




    }

    private void ResetRotation()
    {
        transform.rotation = _startRotation;
    }
}
