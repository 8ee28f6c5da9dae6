/*
 * Drives the main menu by reacting to button names raised by the MetaHUDMenu on the same object.
 * It toggles the pause popup with Escape and loads scenes in the background. Opening a popup
 * freezes the game with Time.timeScale 0, and currentPopup remembers which popup Back should hide.
 * Language choices go to PlayerPrefs and are announced through the static OnLanguageSwitch event.
 */
using UnityEngine;
using System.Collections;
using System;

public class MetaMenuManager : MonoBehaviour
{
   
    private MetaHUDMenu metaHUDMenu;
    [SerializeField]
    private GameObject pauseMenuPopUp;
    [SerializeField]
    private GameObject creditsScreen;
    [SerializeField]
    private GameObject optionsScreen;
    
    [SerializeField]
    private LoadingTips tips;

    private AsyncOperation async; 
    private GameObject currentPopup;

    public static event OnLanguageSwitchDelegate OnLanguageSwitch;
    public delegate void OnLanguageSwitchDelegate(int language);

    private bool isKeyDown;

	private static bool isPlayed = false;

    void Awake()
    {
		
        // Fetched in Awake because OnEnable, which runs right after, subscribes to its event.
        metaHUDMenu = GetComponent<MetaHUDMenu>();
       
    }

    void OnEnable()
    {
        metaHUDMenu.OnMenuButtonClick += GUIButtonClicked;
       
    }

    void OnDestroy()
    {
        metaHUDMenu.OnMenuButtonClick -= GUIButtonClicked;
    }
	
	//Update is called once per frame
	void Update () {
        // isKeyDown is set on press and cleared on release, so one press of Escape toggles the
        // pause popup once.
        if (Input.GetKeyDown(KeyCode.Escape) && !isKeyDown)
        {
            isKeyDown = true;
            currentPopup = pauseMenuPopUp;
            pauseMenuPopUp.SetActive(!pauseMenuPopUp.activeSelf);
            Time.timeScale = pauseMenuPopUp.activeSelf ? 0 : 1;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            isKeyDown = false;
        }
	}

    private void GUIButtonClicked(string buttonName)
    {
        switch (buttonName)
        {
            case "Tutorial":
                // The coroutine is started by its method name, so renaming LoadLevel would stop
                // this working without a compile error.
                StartCoroutine("LoadLevel", "Tutorial");
                break;
            case "MuteSound":
                // IsMuted flips between 0 and 1 through (value + 1) % 2, and the volume is its
                // opposite. Muted 1 gives (1 + 1) % 2 = 0, and unmuted 0 gives volume 1.
                PlayerPrefs.SetInt("IsMuted", (PlayerPrefs.GetInt("IsMuted") + 1) % 2);
                AudioListener.volume = (PlayerPrefs.GetInt("IsMuted") + 1) % 2;
                break;
            case "Credits":
                Time.timeScale = 0;
                currentPopup = creditsScreen;
                creditsScreen.SetActive(true);
                break;
            case "Options":
                Time.timeScale = 0;
                currentPopup = optionsScreen;
                optionsScreen.SetActive(true);
                break;
            case "Back":
                Time.timeScale = 1;
                // Hides the popup opened last, whether by Escape, Credits or Options, and resumes
                // time.
                currentPopup.SetActive(false);
                break;
            case "Quit":
                HighscoreManager scoreManager = (HighscoreManager)FindObjectOfType(typeof(HighscoreManager));
                if (scoreManager != null)
                {
                    scoreManager.Save();
                }
                Application.Quit();
                break;
            case "Danish":
                PlayerPrefs.SetInt("Language", 0);
                // Danish is stored as 0 and English as 1. The event is raised only when a listener
                // is subscribed, since invoking a null event would throw.
                if (OnLanguageSwitch != null)
                {
                    OnLanguageSwitch(0);
                    Debug.Log("hello language");
                }
                break;
            case "English":
                PlayerPrefs.SetInt("Language", 1);
                if (OnLanguageSwitch != null)
                {
                    OnLanguageSwitch(1);
                    Debug.Log("hello language");
                }
                break;
            case "Intro":
                Handheld.PlayFullScreenMovie("SunTower intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
                break;
            default:

                break;
        } 
    }

    private IEnumerator LoadLevel(string levelName)
    {
        async = Application.LoadLevelAsync(levelName);
        // With activation held back, the scene loads in the background but does not switch in
        // until allowSceneActivation becomes true. The operation is handed to the loading tips
        // while they are shown.
        async.allowSceneActivation = false;
        tips.gameObject.SetActive(true);
        tips.StartLoading(async);
        yield return async;
    }
}
