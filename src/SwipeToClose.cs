/*
 * Closes a panel by invoking its Button's onClick while the game is paused. It is triggered by the
 * Escape key, by a swipe near the serialized direction, or by ClosePanelEvent, and each path acts
 * only while the button's GameObject is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeToClose : MonoBehaviour
{
    GameState _gameState;

    [SerializeField]
    Vector2 _swipeDir;

    [SerializeField]
    float minSwipeLength;

    Vector2 _swipeStartPos;
    Vector2 _swipeEndPos;

    bool _swiping;

    Button _button;

    void Start ()
    {
        _gameState = GameState.GetInstance();
        _button = GetComponent<Button>();
	}
	
	void Update ()
    {
        if (!_gameState.isPaused)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape) && _button.gameObject.activeSelf)
        {
            _button.onClick.Invoke();
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Positions are fractions of screen width and height, so minSwipeLength is measured in
            // those units.
            _swipeStartPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
        }
        if (Input.GetMouseButtonUp(0))
        {
            _swipeEndPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
            checkSwipe();
        }
    }

    private void checkSwipe()
    {
        Vector2 swipeDelta = _swipeEndPos - _swipeStartPos;
        // Example: a swipe from (0.2, 0.5) to (0.6, 0.5) has length 0.4 at 0 degrees from a (1, 0)
        // direction, so it closes the panel if minSwipeLength is below 0.4. A swipe 45 degrees or
        // more off the direction is ignored.
        if (swipeDelta.magnitude > minSwipeLength && Vector2.Angle(swipeDelta, _swipeDir) < 45 && _button.gameObject.activeSelf)
        {
            _button.onClick.Invoke();
        }
    }

    public void ClosePanelEvent()
    {
        if (_button.gameObject.activeSelf)
        {
            _button.onClick.Invoke();
        }
    }
}
