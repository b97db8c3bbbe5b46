/*
 * Turns off every child Button while a UI transition runs and turns them back on after the
 * transition's duration, which is read once in Start from the UILerper on the same object; on game
 * over they are all switched off with no timed re-enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableButtonsScript : MonoBehaviour
{
    GameState _gamestate;

    UILerper _lerpScript;
    float _duration;
    Button[] _buttons;

    void Start ()
    {
        _buttons = GetComponentsInChildren<Button>();
        _gamestate = GameState.GetInstance();
        _gamestate.onGameOver.AddListener(DisableButtons);
        _lerpScript = GetComponent<UILerper>();
        _duration = _lerpScript.duration;
    }
	
	public void DisableDuringTransition ()
    {
        foreach (Button button in _buttons)
        {
            button.enabled = false;
        }
        Invoke("EnableButtons", _duration);
    }

    public void EnableButtons()
    {
        foreach (Button button in _buttons)
        {
            button.enabled = true;
        }
    }

    public void DisableButtons()
    {
        foreach (Button button in _buttons)
        {
            button.enabled = false;
        }
    }
}
