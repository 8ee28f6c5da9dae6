/*
 * A loading screen that starts an asynchronous scene load once and holds activation until the
 * player taps the background, while it drives a cutout progress bar. Both load overloads share the
 * startedLoad guard and the async field; LoadingBar polls that field each frame and HandleOnClick
 * releases it. The background stays inactive until loading begins, so taps can only arrive after
 * async is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadLevelAsync : MonoBehaviour 
{
	[SerializeField]
	GameObject progressBar;
	[SerializeField]
	GameObject background;
	[SerializeField]
	TextMesh loadingMesh;
	[SerializeField]
	TextMesh tapMesh;

	[SerializeField]
	List<Texture2D> backgrounds = new List<Texture2D>();

	[SerializeField]
	string loadingEN="Loading...";
	[SerializeField]
	string loadingDK="Loading...";
	[SerializeField]
	string tapToContinueEN="Tap to continue!";
	[SerializeField]
	string tapToContinueDK="Tap to continue!";

	bool startedLoad;
	private AsyncOperation async;

	// Use this for initialization
	void Start () 
	{
		// Random.Range with ints excludes the upper bound, so every index of the list can come up,
		// but an empty list fails on the next line.
		int randomBackground = Random.Range(0,backgrounds.Count);

		background.renderer.material.mainTexture = backgrounds[randomBackground];
		background.GetComponent<Clickable>().OnClick += HandleOnClick;
		background.gameObject.SetActive(false);
		// Language 0 selects the DK strings and language 1 the EN ones; any other value leaves the
		// meshes' text unchanged.
		int lang = PlayerPrefs.GetInt("Language");

		if(lang == 0)
		{
			loadingMesh.text = loadingDK;
			loadingMesh.gameObject.SetActive(false);

			tapMesh.text = tapToContinueDK;
			tapMesh.gameObject.SetActive(false);
		}
		else if(lang == 1)
		{
			loadingMesh.text = loadingEN;
			loadingMesh.gameObject.SetActive(false);

			tapMesh.text = tapToContinueEN;
			tapMesh.gameObject.SetActive(false);
		}

	}

	void OnDestroy()
	{
		background.GetComponent<Clickable>().OnClick -= HandleOnClick;
	}

	void HandleOnClick ()
	{
		if(!async.allowSceneActivation)
		{
			async.allowSceneActivation = true;
		}
	}
	
	public void LoadLevelAsyncronous(int index)
	{
		if(startedLoad == false)
		{
			startedLoad = true;
			gameObject.SetActive(true);
			StartCoroutine(Load(index));
		}
	}

	public void LoadLevelAsyncronous(string name)
	{
		if(startedLoad == false)
		{
			startedLoad = true;
			gameObject.SetActive(true);
			StartCoroutine(Load(name));
		}
	}

	IEnumerator Load(string name)
	{
		Debug.Log ("loading");
		async = Application.LoadLevelAsync(name);
		// With activation held back, Unity's progress stops at 0.9 and isDone stays false until
		// the tap allows the switch.
		async.allowSceneActivation = false;

		//Start loading bar
		StartCoroutine("LoadingBar");
		yield return null;
	}
	
	IEnumerator Load(int index)
	{
		async = Application.LoadLevelAsync(index);
		async.allowSceneActivation = false;

		//Start loading bar
		StartCoroutine("LoadingBar");
		//wait for loading to finish.
		yield return async;

		yield return null;
	}
	
	IEnumerator LoadingBar()
	{
		background.gameObject.SetActive(true);
		loadingMesh.gameObject.SetActive(true);

		yield return null;
	
		//Start tracking loading progress.
		while (!async.isDone) {
			// Progress runs from 0 to 1, so the cutoff falls from 1 to 0; at progress 0.5 the
			// cutoff is 0.5.
			if(progressBar.renderer != null)
				progressBar.renderer.material.SetFloat("_Cutoff", 1.0f - async.progress*100f/100);

			if(async.progress*100f >= 85.0f) // this is due to the immediate jump from 80% to 100 when loading is "done"
			{
				loadingMesh.gameObject.SetActive(false);
				tapMesh.gameObject.SetActive(true);
			}
			yield return null;
		}
	}
}
