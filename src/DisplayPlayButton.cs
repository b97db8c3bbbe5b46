/*
 * Hides this object whenever it is enabled after the player has already watched an ad this run.
 */
using UnityEngine;

public class DisplayPlayButton : MonoBehaviour
{
    public void OnEnable()
    {
        if (!GameState.GetInstance())
        {
            return;
        }
        if (GameState.GetInstance().watchedAdThisRun)
        {
            this.gameObject.SetActive(false);
        }
    }
}
