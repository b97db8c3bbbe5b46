/*
 * Opens the serialized address through Application.OpenURL when LoadURLInBrowser is called.
 */
using UnityEngine;

public class OpenWebPageScript : MonoBehaviour
{
    [SerializeField]
    string _webPage = "www.google.nl";

    public void LoadURLInBrowser()
    {
        Application.OpenURL(_webPage);
    }
}
