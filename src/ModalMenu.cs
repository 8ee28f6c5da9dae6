using UnityEngine;

public class ModalMenu : MonoBehaviour
{
	private ScoreManager scoreManager;
	private GameOverManager gameOvermanager;
	private MenuGUI menuGUI;

	// SerializeField - editable in unity 
	[SerializeField] private LoadLevelAsync levelLoader;

	// Is the game paused?
	private bool isPaused;

	// is fast forward called?
	private bool isFastForward;

	// get fastforward
	public bool GetFastForward()
	{
		return isFastForward;
	}

	void Start ()
	{
		scoreManager =  GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		gameOvermanager = GameObject.FindGameObjectWithTag("GameOverManager").GetComponent<GameOverManager>();
		menuGUI = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<MenuGUI>();
	}

	private void OnEnable()
	{
		GUIButton.OnClick += OnClick;
	}

	private void OnDisable()
	{
		GUIButton.OnClick -= OnClick;
	}


	private void OnClick(string buttonName)
	{
		if (buttonName == "Restart")
		{

			// GA gameevent restart
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("Restart Triggered on " + scoreManager.currentLevel);

			Time.timeScale = 1f;
			scoreManager.ResetLevel();
			ScoreManager.resetLevelEvent(); // Wave Manager

			gameOvermanager.ResetEvents();
			menuGUI.ResetEvents();

			GUIButton.OnClick -= OnClick;

			levelLoader.LoadLevelAsyncronous(Application.loadedLevel);
		}
		else if (buttonName == "BackToMap")
		{
			// GA gameevent back to map
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("BackToMap Triggered on " + scoreManager.currentLevel);

			Time.timeScale = 1f;
			scoreManager.ResetLevel();
			ScoreManager.returnToMapEvent();

			gameOvermanager.ResetEvents();
			menuGUI.ResetEvents();

			GUIButton.OnClick -= OnClick;

			levelLoader.LoadLevelAsyncronous("Menu");
		}
		// Back
		else if (buttonName == "Back")
		{
			// GA gameevent for Back button
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("Back Triggered on " + scoreManager.currentLevel);

			gameObject.SetActive(false);

			Debug.Log(isPaused);

			if(!isPaused)
			{
				if(!isFastForward)
					Time.timeScale = MenuGUI.NORMAL_SPEED;
				else
					Time.timeScale = MenuGUI.FAST_FORWARD_SPEED;
			}
		}
		// Turn off music
		else if (buttonName == "MusicOff")
		{
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("MusicOFFButton Triggered on " + scoreManager.currentLevel);
		}

		// Turn on music
		else if (buttonName == "MusicOn")
		{
			if(GA_Enable.GAEnable)				
				GA.API.Design.NewEvent("MusicONButton Triggered on " + scoreManager.currentLevel);
		}

		// Turn off SFX
		else if (buttonName == "SoundFXOff")
		{
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("SoundOFFButton Triggered on " + scoreManager.currentLevel);
		}

		// Turn on SFX
		else if (buttonName == "SoundFXOn")
		{
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("SoundONButton Triggered on " + scoreManager.currentLevel);
		}
		
	}

	// Set the game as pause if the game is indeed paused
	public void setPaused(bool paused)
	{
		isPaused = paused;
	}

	// Set the game to fastforward if the game is indeed in fastforward mode
	public void setFastForward(bool fast)
	{
		isFastForward = fast;
	}
}
