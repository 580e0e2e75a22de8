/*
 * Validates a registration form and passes the trimmed username and password to the shared Api.
 * Local validation messages and the Api's error appear in the same text field. A separate button
 * returns to the login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using NorlaRen.API;

public class Register : MonoBehaviour {

    
    public InputField usernameField;
    public InputField passwordField;
    public InputField passwordControlField;
    public Text errorText;

	void Start () {
	
	}
	
    public void RegisterUserHandler()
    {
        string username = usernameField.text.Trim();
        string password = passwordField.text.Trim();
        string passwordControl = passwordControlField.text.Trim();

        // Emptiness is checked before the match test, so an empty password gets the empty-field
        // message even when both boxes match.
        if (username.Equals(string.Empty) || password.Equals(string.Empty))
        {
            errorText.text = "Empty fields Username/Password";
            return;
        }
        else if (!password.Equals(passwordControl))
        {
            errorText.text = "Please, check your password";
            return;
        }

        Api.Instance.RegisterUser(this, username, password, HandleRegisterUserResponse);
    }

    private void HandleRegisterUserResponse(string error, string result)
    {
        if (!string.IsNullOrEmpty(error))
        {
            errorText.text = error;
            return;
        }
    }

    public void ShowLoginScene()
    {
        Api.Instance.ShowLoginScene();
    }
}
