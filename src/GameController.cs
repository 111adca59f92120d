/*
 * Drives a quit confirmation panel: the quit button only shows the panel, and the game exits only
 * when the confirm button is pressed.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{

    [SerializeField] private GameObject quitConfirmPanel;

    // Start is called before the first frame update
    void Start()
    {
        quitConfirmPanel.SetActive(false);
    }

    public void OnQuitPush()
    {
        quitConfirmPanel.SetActive(true);
    }

    public void OnQuitConfirmPush()
    {
        Application.Quit();
    }

    public void OnQuitCancelPush()
    {
        quitConfirmPanel.SetActive(false);
    }
}
