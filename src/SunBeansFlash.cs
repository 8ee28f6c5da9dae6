/*
 * Flashes this text mesh red, white, red, white in 0.2-second steps whenever the meta currency
 * manager raises its static NoMoreMoney event.
 */
using UnityEngine;
using System.Collections;

public class SunBeansFlash : MonoBehaviour {

	TextMesh text;
	// Use this for initialization
	void Start () 
	{
		text = GetComponent<TextMesh>();
		MetaCurrencyManager.NoMoreMoney += NoMoney;
	}

	void OnDestroy()
	{
		// Unsubscribing here stops the static event from calling back into a destroyed object.
		MetaCurrencyManager.NoMoreMoney -= NoMoney;
	}

	void NoMoney()
	{
		StartCoroutine(FlashText());
	}

	IEnumerator FlashText()
	{
		text.renderer.material.SetColor("_Color", Color.red);
		yield return new WaitForSeconds(0.2f);

		text.renderer.material.SetColor("_Color", Color.white);
		yield return new WaitForSeconds(0.2f);
		
		text.renderer.material.SetColor("_Color", Color.red);
		yield return new WaitForSeconds(0.2f);

		text.renderer.material.SetColor("_Color", Color.white);

	}
}
