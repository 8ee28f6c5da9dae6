/*
 * Flashes this object's text red twice whenever CellTowerManager raises NoMoney. It subscribes in
 * Start and unsubscribes in OnDestroy. Each flash alternates red and white every 0.2 seconds and
 * ends on white. Repeated events start overlapping coroutines that share one material.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Gold count flash.
/// used to display when player does not have enough
/// sunbeads to create a tower in their game
/// </summary>
public class GoldCountFlash : MonoBehaviour {
	private TextMesh text;
	// Use this for initialization
	void Start () {
		text = GetComponent<TextMesh> ();
		CellTowerManager.NoMoney += NoMoney;

	}

	void OnDestroy () {
		// NoMoney is static, so without this a destroyed instance would keep receiving the event.
		CellTowerManager.NoMoney -= NoMoney;
	}

	void NoMoney () {
		StartCoroutine (FlashText ());
	}

	IEnumerator FlashText () {
		// Accessing renderer.material gives this renderer its own material instance, so other
		// texts are not recoloured.
		text.renderer.material.SetColor ("_Color", Color.red);
		yield return new WaitForSeconds(.2f);
		text.renderer.material.SetColor ("_Color", Color.white);
		yield return new WaitForSeconds(.2f);
		text.renderer.material.SetColor ("_Color", Color.red);
		yield return new WaitForSeconds(.2f);
		text.renderer.material.SetColor ("_Color", Color.white);
	}
}
