/*
 * Reads a trimmed username and password, rejects empty ones locally, and otherwise passes them to
 * the shared Api, showing any error it reports in the same text field. Other buttons open a
 * platform store page or switch to the game scene.
 */
using UnityEngine;
using NorlaRen.API;
using UnityEngine.UI;


public class Login : MonoBehaviour {

    public InputField usernameField;
    public InputField passwordField;
    public Text errorText;

	void Start () {
	
	}
	
    public void LoginHandler()
    {
        string username = usernameField.text.Trim();
        string password = passwordField.text.Trim();
        // Trimming first means whitespace-only input, such as "  ", also counts as empty and never
        // reaches the Api.
        if (username.Equals(string.Empty) || password.Equals(string.Empty))
        {
            errorText.text = "Empty fields Username/Password";
            return;
        }
        
        Api.Instance.LoginUser(this, username , password , HandleLoginUserResponse);
    }

    private void HandleLoginUserResponse(string error, string result)
    {
        if (!string.IsNullOrEmpty(error)){
            errorText.text = error;
            return;
        }
    }

    public void ShowRegisterScene()
    {
        // On platforms other than Android and iPhone this button does nothing.
        if (Application.platform == RuntimePlatform.Android){
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.contestgame");
        }else if (Application.platform == RuntimePlatform.IPhonePlayer){
            Application.OpenURL("https://itunes.apple.com/us/app/contest-game/id0000000000?ls=1&mt=8");
        }
    }

    public void ShowGameScene()
    {
        Api.Instance.ShowGameScene();
    }
}
