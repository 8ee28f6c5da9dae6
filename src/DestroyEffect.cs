/*
 * Deactivates its object two seconds after every enable, so each re-enable restarts the timer.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour {
	
	private void OnEnable() {
		Invoke("HideExplosion", 2.0f);
	}
	
	private void HideExplosion() {
		gameObject.SetActive(false);
	}
}
