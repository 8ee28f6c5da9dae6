/*
 * Shows a tower's range indicator for two seconds each time it is enabled and briefly after a
 * click, hiding it by deactivating its own object.
 */
using UnityEngine;
using System.Collections;

// This script shows and hides the range indicator of a tower
public class TowerRadius : MonoBehaviour {

	// Variable to store the towerscript
	Tower towerScript;
	Transform towerRadius;
	bool initialShow;
	string level;
	Vector3 originalScale;


	void Start ()
	{
		originalScale = transform.localScale;
		// Unity runs OnEnable before the first Start, so towerScript has already been fetched from
		// the parent.
		towerScript.InitTowerRadius(this);

		// Elevate the sketch to create contrast on the unit
		transform.position += new Vector3(0, 0.01f, 0);
	}

	void OnEnable()
	{
		towerScript = gameObject.transform.parent.GetComponent<Tower>();
		ShowForAWhile();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		// During the two-second window after enabling, Hide does nothing, so a click's one-second
		// hide cannot cut that window short.
		if (!initialShow)
		{
			gameObject.SetActive(false);
		}
	}


	void ShowForAWhile()
	{
		StartCoroutine(ShowForAWhileCo());
	}

	public void ShowForClick()
	{
		// If the indicator was hidden, activating it reruns OnEnable and restarts the two-second
		// window.
		Show();
		StartCoroutine(ShowForClickCo());
	}

	IEnumerator ShowForClickCo()
	{
		yield return new WaitForSeconds(1);
		Hide();
	}

	IEnumerator ShowForAWhileCo()
	{
		initialShow = true;
		Show();
		yield return new WaitForSeconds(2);
		initialShow = false;
		Hide();
	}

	IEnumerator FadeToZero ()
	{
		while (renderer.material.color.a > 0)
		{
			// Lowers alpha by 0.1 every tenth of a second, so full opacity fades out in about one
			// second.
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a-0.1f);
			yield return new WaitForSeconds (.1f);
		}
	}
	
	void FadeOut()
	{
		Color originalColor = renderer.material.color;
		Color color02 = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0);
		
		float t_time = 2f;
		float start_time = 0;

		while (start_time < t_time)
		{
			renderer.material.color = Color.Lerp(originalColor, color02, start_time / t_time);
			start_time += Time.deltaTime;
		}
	}
}
