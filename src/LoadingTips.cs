/*
 * Shows a random tip texture and a fill bar while a scene loads in the background, then waits for
 * a tap before letting that scene activate. StartLoading takes the pending load and starts the bar
 * coroutine. The click handler raises OnSceneLoadingAllowed and then releases the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingTips : MonoBehaviour
{
    public delegate void SceneLoadingAllowed();
    public static event SceneLoadingAllowed OnSceneLoadingAllowed;
    AsyncOperation async;

    [SerializeField]
    private GameObject loadingBar;
    [SerializeField]
    private TextMesh loadingMesh;
    [SerializeField]
    private TextMesh tapMesh;

    [SerializeField]
    private List<Texture2D> tips = new List<Texture2D>();

    [SerializeField]
    private string loadingEN = "Loading...";
    [SerializeField]
    private string loadingDK = "...";
    [SerializeField]
    private string tapToContinueEN = "Tap to continue!";
    [SerializeField]
    private string tapToContinueDK = "Tap to continue!";

	// Use this for initialization
	void Awake ()
    {
        gameObject.GetComponent<Clickable>().OnClick += HandleOnClick;

        int language = PlayerPrefs.GetInt("Language");
        // Language 0 picks the DK strings and 1 the EN strings; any other value leaves the meshes'
        // text as it was.
        if (language == 0) { loadingMesh.text = loadingDK; loadingMesh.gameObject.SetActive(false); tapMesh.text = tapToContinueDK; tapMesh.gameObject.SetActive(false); }
        else if (language == 1) { loadingMesh.text = loadingEN; loadingMesh.gameObject.SetActive(false); tapMesh.text = tapToContinueEN; tapMesh.gameObject.SetActive(false); }
	}

    void OnDestroy()
    {
        GetComponent<Clickable>().OnClick -= HandleOnClick;
    }

    void OnEnable()
    {
        // A cutoff of 1 means the bar starts empty each time the screen is shown.
        loadingBar.renderer.material.SetFloat("_Cutoff", 1f);
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Count-1; tips
        // must hold at least one texture.
        int randomTip = Random.Range(0, tips.Count);
        gameObject.renderer.material.mainTexture = tips[randomTip];
    }

    public void StartLoading(AsyncOperation ao)
    {
        async = ao;
        StartCoroutine(LoadingBar());
    }

    IEnumerator LoadingBar()
    {
        loadingMesh.gameObject.SetActive(true);
        // isDone stays false while activation is held, so this loop runs until the tap.
        while (!async.isDone)
        {
            if (loadingBar.renderer != null)
            {
                // Progress 0.4 gives cutoff 0.6, so the bar fills as the cutoff drops.
                loadingBar.renderer.material.SetFloat("_Cutoff", 1f - async.progress * 100 / 100);
            }             
            // With activation held, Unity's progress stops at 0.9, so this threshold is reached
            // before the load waits on the tap.
            if ((async.progress*100) >= 85)
            {
                loadingMesh.gameObject.SetActive(false);
                tapMesh.gameObject.SetActive(true);
            }
            yield return null;
        }
    }

    void HandleOnClick()
    {
        if (OnSceneLoadingAllowed != null) { OnSceneLoadingAllowed(); }
        async.allowSceneActivation = true; 
    }
}
