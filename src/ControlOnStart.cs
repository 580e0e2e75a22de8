/*
 * On scene start, asks the shared Api to initialise and shows either its error or its result in an
 * info panel. Play then opens the main scene for a logged-in user, otherwise the login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using NorlaRen.API;

public class ControlOnStart : MonoBehaviour
{
    public Text errorText;
    public GameObject infoPanel;
    public Text infoText;

    void Start()
    {
        Api.Instance.InitControl(this, HandleInitControl);
    }

    private void HandleInitControl(string error, string result)
    {
        // A null or empty error counts as success; a non-empty one leaves the info panel hidden.
        if (!string.IsNullOrEmpty(error))
        {
            errorText.text = error;
            return;
        }
        infoText.text = result;
        infoPanel.SetActive(true);
    }

    public void Play()
    {
        if (Api.Instance.IsUserLoggedIn())
        {
            Api.Instance.ShowMainScene();
            return;
        }
        Api.Instance.ShowLoginScene();

    }
}
