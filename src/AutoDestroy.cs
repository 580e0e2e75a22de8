/*
 * When enabled, either deactivates the object after three seconds or destroys it after two,
 * depending on onlyHide.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	
	public bool onlyHide = false;

	void OnEnable()
	{
		if (onlyHide)
		{
			Invoke ("Hide", 3);
		} else
		{
			Destroy (gameObject,2);
        }
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
