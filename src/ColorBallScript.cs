/*
 * Swaps the attached SpriteRenderer's sprite for the sprites entry at the given index.
 */
using UnityEngine;

public class ColorBallScript : MonoBehaviour {

    public Sprite[] sprites;

	void Start () {
		
	}

    public void SetColor(int color)
    {
        GetComponent<SpriteRenderer>().sprite = sprites[color];
    }
}
