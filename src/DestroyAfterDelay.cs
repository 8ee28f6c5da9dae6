/*
 * Destroys its own GameObject a set time after StartDestruction; until SetDestroyDelay is called,
 * the delay is zero.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterDelay : MonoBehaviour {
	private float destroyDelay;

	public void SetDestroyDelay(float destroyDelay) {
		this.destroyDelay = destroyDelay;
	}

	public void StartDestruction() {
		StartCoroutine("DestroySelfAfterDelay");
	}

	private IEnumerator DestroySelfAfterDelay() {
		yield return new WaitForSeconds(destroyDelay);
		Destroy(this.gameObject);
	}
}
