/*
 * Handles the main menu buttons: showing or hiding a help panel, starting an asynchronous load of
 * the game scene, or quitting. On start it also displays one randomly generated mask.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    [SerializeField] private GameObject howPanel;
    [SerializeField] private MaskGenerator maskGenerator;

    // Start is called before the first frame update
    void Start()
    {
        howPanel.SetActive(false);
        maskGenerator.DisplayMask(maskGenerator.GenerateMask());
    }

    public void OnPlayPush()
    {
        SceneManager.LoadSceneAsync("SampleScene");
    }

    public void OnHowPush()
    {
        howPanel.SetActive(true);
    }

    public void OnCancelPush()
    {
        howPanel.SetActive(false);
    }

    public void OnQuitPush()
    {
        Application.Quit();
    }
}
