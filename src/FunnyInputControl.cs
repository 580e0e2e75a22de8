/*
 * Checks the Escape key every frame and quits the application when it is pressed.
 */
using UnityEngine;
public class FunnyInputControl : MonoBehaviour
{
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
