/*
 * Starts loading the selected city's level in the background behind the loading-tips screen,
 * holding activation until that screen is tapped.
 */
using UnityEngine;

public class StartButton : MonoBehaviour
{
    public delegate void OnPressedStartDelegate();
    public static event OnPressedStartDelegate OnPressedStart;

    private Map map;
    [SerializeField]
    private LoadingTips tips;

    private AsyncOperation async;
    void Start()
    {
        GetComponent<Clickable>().OnClick += OnClick;
        map = (Map)FindObjectOfType(typeof(Map));
    }

    void OnClick()
    {
        OnPressedStart();
        // Activating the tips screen runs its OnEnable, which picks a tip and empties the bar.
        tips.gameObject.SetActive(true);
        StartCoroutine("LoadTheLevel");
    }

    System.Collections.IEnumerator LoadTheLevel()
    {
        async = Application.LoadLevelAsync("Level " + (map.GetClickedCityIndex() + 1));
        // Holding activation lets LoadingTips release the scene when tapped.
        async.allowSceneActivation = false;
        tips.StartLoading(async);
        yield return async;
    }
}
