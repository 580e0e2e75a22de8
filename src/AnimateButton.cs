/*
 * Grows the object's x and y scale by 10% with a two-second bouncing tween, then after one second
 * tweens back to the scale recorded in Start.
 */
using System.Collections;
using UnityEngine;

public class AnimateButton : MonoBehaviour {

	Vector3 scale;

	void Start() {
		scale = transform.localScale;
	}

	public void Play() {
		StartCoroutine(PlayCoroutine());
	}

	IEnumerator PlayCoroutine() {
		iTween.ScaleTo(gameObject, iTween.Hash("x", scale.x * 1.1f, "y", scale.y * 1.1f, "time", 2, "easetype", iTween.EaseType.easeOutBounce));

		yield return new WaitForSeconds(1f);

		iTween.ScaleTo(gameObject, iTween.Hash("x", scale.x, "y", scale.y, "time", 2, "easetype", iTween.EaseType.easeOutBounce));
	}
}
