/*
 * Button handlers that each open a fixed web page in the system browser through
 * Application.OpenURL.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{

    public void TermsAndConditionsClick()
    {
        Application.OpenURL("http://www.contest-game.example/terms");
    }

    public void PrivacyPolicyClick()
    {
        Application.OpenURL("http://www.contest-game.example/privacy");

    }
    
    public void InformationsClick()
    {
        Application.OpenURL("http://www.contest-game.example/");

    }
}
