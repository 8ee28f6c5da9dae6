/*
 * Ends a level on whichever of the loss or win events fires first. Start subscribes to both. The
 * first handler reads the level score, starts a screenshot capture and a delayed coroutine that
 * pauses time and shows the popup, then shows the won or lost screen and fills the result text
 * meshes. It then unsubscribes from both events, so only one outcome is handled. While enabled,
 * GUIButton clicks restart the level or return to "Menu" through levelLoader, restoring time and
 * resetting the score manager. It also keeps the settings and a callback used to post the score to
 * a Facebook feed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game over manager.
/// manages all the events that can cause a game over of the level
/// </summary>
public class GameOverManager : MonoBehaviour {
	[SerializeField]
	private float gameOverPopUpDelay = 3f;
	[SerializeField]
	private GameObject gameOverPopup;                     // The popup UIElement to inform the player of the game result
	[SerializeField]
	private GameObject gameLostScreen;                    // The popup UIElement to inform the player of the game result
	[SerializeField]
	private GameObject gameWonScreen;
	[SerializeField]
	private TextMesh remainingLives;
	[SerializeField]
	private TextMesh towersBuilt;
	[SerializeField]
	private TextMesh wavesSurvived;
	[SerializeField]
	private TextMesh totalScore;
	[SerializeField]
	private TextMesh experienceEarned;
	[SerializeField]
	private TextMesh sunbeadsCollected;
	/// <summary>
	/// The normal and hardcore badges are switched on by SetDifficultyMultiplier according to the
	/// difficulty.
	/// </summary>
	[SerializeField]
	private GameObject normal;
	[SerializeField]
	private GameObject hardcore;
	[SerializeField]
	private LoadLevelAsync levelLoader;
	private TowerPool towerPool;
	private HighscoreManager highscoreManager;
	private ScoreManager scoreManager;
	private LevelScore levelScore;
	private MetaCurrencyManager metaCurrencyManager;
	private bool gameOver;                                // A bool to test if the game is over or not  
	private bool gameCompleted;
	
	public delegate void LoadNewLevelDelegate();
	/// <summary>
	/// A static event raised after a restart or a return to the map. It is null-checked because it
	/// may have no subscribers.
	/// </summary>
	public static event LoadNewLevelDelegate OnLoadLevel;
	
	private string status = "Ready";
	
	private string lastResponse = string.Empty;
	
	/// <summary>
	/// The Texture2D that the raw image data from a photo response will load into.
	/// </summary>
	private Texture2D lastResponseTexture;
	
	/// <summary>
	/// The user provided query or path to be passed to the FB.API method call.
	/// </summary>
	public string ApiQuery = string.Empty;
	
	/// <summary>
	/// Passed to FB.Feed only when IncludeFeedProperties is true; otherwise null is sent.
	/// </summary>
	private Dictionary<string, string[]> FeedProperties =
		new Dictionary<string, string[]>();
	
	/// <summary>
	/// The 'to' to be included in a FB.Feed() call.
	/// </summary>
	public string FeedToId = string.Empty;
	
	/// <summary>
	/// The LinkUri to be included in a FB.Feed() call.
	/// </summary>
	public string FeedLink = string.Empty;
	
	/// <summary>
	/// The LinkName to be included in a FB.Feed() call.
	/// </summary>
	public string FeedLinkName = string.Empty;
	
	/// <summary>
	/// The link caption to be included in a FB.Feed() call.
	/// </summary>
	public string FeedLinkCaption = string.Empty;
	
	/// <summary>
	/// The link desctiption to be included in a FB.Feed() call.
	/// </summary>
	public string FeedLinkDescription = string.Empty;
	
	/// <summary>
	/// The picture url to be included in a FB.Feed() call.
	/// </summary>
	public string FeedPicture = string.Empty;
	
	/// <summary>
	/// The MediaSourceUri to be included in a FB.Feed() call.
	/// </summary>
	public string FeedMediaSource = string.Empty;
	
	/// <summary>
	/// The ActionName to be included in a FB.Feed() call.
	/// </summary>
	public string FeedActionName = string.Empty;
	
	/// <summary>
	/// The ActionUri to be included in a FB.Feed() call.
	/// </summary>
	public string FeedActionLink = string.Empty;
	
	/// <summary>
	/// The Reference to be included in a FB.Feed() call.
	/// </summary>
	public string FeedReference = string.Empty;

	/// <summary>
	/// Holds the PNG bytes written by TakeScreenshot at the end of the frame in which the game
	/// ended. It is null until then.
	/// </summary>
	public byte[] screenshot;
	
	/// <summary>
	/// Flag to determine if extra FeedProperies should be included.
	/// </summary>
	public bool IncludeFeedProperties;
	
	private bool isShared;



	

	
	/// <summary>
	/// Starts this instance.
	/// Used once at game start
	/// and is essential towards are analytics
	/// </summary>
	void Start () {
		// Each lookup needs an object with that tag in the scene. If one is missing, GetComponent
		// is called on null and throws.
		towerPool = GameObject.FindGameObjectWithTag ("Grid").GetComponent<TowerPool>();
		metaCurrencyManager = GameObject.FindGameObjectWithTag ("MetaCurrencyManager").GetComponent<MetaCurrencyManager>();
		highscoreManager = GameObject.FindGameObjectWithTag ("HighscoreManager").GetComponent<HighscoreManager>();
		scoreManager = GameObject.FindGameObjectWithTag ("ScoreManager").GetComponent<ScoreManager>();
		// Both events are static, so the handlers remove themselves once used, and OnDisable
		// removes them again so a disabled instance is not called.
		LevelScore.onGameOver += OnGameOver;
		WaveManager.onLevelCompleted += OnGameCompleted;
		// Stays hidden until SetGameOverScreen shows it after the delay.
		gameOverPopup.SetActive (false);
	}

	void OnEnable () {
		GUIButton.OnClick += OnClick;
	}
	
	void OnClick (string buttonName) {
		// The loader is activated only for the buttons that load a level.
		if (buttonName == "Restart" || buttonName == "BackToMap") {
			levelLoader.gameObject.SetActive (true);
		}
		if (buttonName == "Restart") {
			Debug.Log(levelLoader, gameObject);
			levelLoader.LoadLevelAsyncronous(Application.loadedLevel);
			// timeScale is global and survives scene loads. SetGameOverScreen set it to 0, so
			// without this the next scene would start paused.
			Time.timeScale = 1f;
			scoreManager.ResetLevel ();
			ScoreManager.resetLevelEvent();
			if (OnLoadLevel != null) {
				OnLoadLevel();
			}
		}
		if (buttonName == "BackToMap") {
			levelLoader.LoadLevelAsyncronous("Menu");
			Time.timeScale = 1f;
			scoreManager.ResetLevel ();
			ScoreManager.returnToMapEvent();
			if (OnLoadLevel != null) {
				OnLoadLevel();
			}
		}
	}
	
	/// <summary>
	/// Raises the game over event.
	/// shows the game lost screen and the game over data
	/// </summary>
	void OnGameOver () {
		// levelScore must be set before SetGameOverData and CallFBFeed read it, so it is assigned
		// first.
		levelScore = scoreManager.GetLevelScore ();
		StartCoroutine (TakeScreenshot ());
		StartCoroutine (SetGameOverScreen ());
		if (gameLostScreen != null) {
			gameLostScreen.SetActive (true);
		}
		SetGameOverData();
		gameOver = true;
		if (GA_Enable.GAEnable) {
			GA.API.Design.NewEvent("Game Over");
		}
		// Unsubscribing from both events means a later win cannot also run OnGameCompleted after a
		// loss.
		LevelScore.onGameOver -= OnGameOver;
		WaveManager.onLevelCompleted -= OnGameCompleted;
	}

	/// <summary>
	/// Sets the game over screen.
	/// main purpose is to wait for gameover popup delay, 
	/// also to pause the game and activate the 
	/// gui of the gameover popup
	/// used for levels lost and won
	/// </summary>
	/// <returns>The game over screen.</returns>
	IEnumerator SetGameOverScreen () {
		yield return new WaitForSeconds(gameOverPopUpDelay);
		// Pausing comes after the wait, because a WaitForSeconds started at timeScale 0 would
		// never finish.
		Time.timeScale = 0f;
		if (gameOverPopup != null) {
			gameOverPopup.SetActive (true);
		}
	}

	public IEnumerator TakeScreenshot () {
		// ReadPixels reads the current render target, so the capture waits until the frame has
		// finished rendering.
		yield return new WaitForEndOfFrame ();
		var width = Screen.width;
		var height = Screen.height;
		// RGB24 without mipmaps, sized to the full screen.
		var tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels (new Rect(0, 0, width, height), 0, 0);
		tex.Apply ();
		screenshot = tex.EncodeToPNG ();
	}
	/// <summary>
	/// Raises the game completed event when all waves are beat.
	/// </summary>
	void OnGameCompleted () {
		levelScore = scoreManager.GetLevelScore ();
		StartCoroutine (TakeScreenshot ());
		StartCoroutine (SetGameOverScreen ());
		if (gameWonScreen != null) {
			gameWonScreen.SetActive (true);
		}
		if (GA_Enable.GAEnable) {
			GA.API.Design.NewEvent ("Level: " + scoreManager.currentLevel + " Completed");
		}
		// Only a win converts the level's gold into meta currency; a loss adds none.
		metaCurrencyManager.AddCurrency (scoreManager.GetLevelScore ().GetTotalGold());
		gameCompleted = true;
		SetGameOverData();
		WaveManager.onLevelCompleted -= OnGameCompleted;
		LevelScore.onGameOver -= OnGameOver;
	}

	/// <summary>
	/// Sets the game over data of the levels
	/// such as sunbeads, towers built, waves survived
	/// total score, experience points and remaining lives
	/// used for gameover popup ui
	/// </summary>
	void SetGameOverData () {
		remainingLives.text = levelScore.GetLife ().ToString ();
		towersBuilt.text = levelScore.getTowerCount ().ToString ();
		wavesSurvived.text = levelScore.GetWaveCount ().ToString ();
		totalScore.text = levelScore.GetTotalScore ().ToString ();
		experienceEarned.text = levelScore.GetTotalExperience ().ToString ();
		sunbeadsCollected.text = levelScore.GetTotalGold ().ToString ();
		SetDifficultyMultiplier ();
	}
	/// <summary>
	/// Sets the difficulty multiplier.
	/// is set based on normal or extreme
	/// allows ui to be updated with the difficulty
	/// multiplier bonus
	/// </summary>
	void SetDifficultyMultiplier() {
			// NORMAL shows only the normal badge, and EXTREME shows both. Any other difficulty
			// leaves both hidden.
			if (levelScore.GetDifficulty () == Enumerators.Difficulty.NORMAL) {
			normal.SetActive (true);
		} else if (levelScore.GetDifficulty() == Enumerators.Difficulty.EXTREME) {
			normal.SetActive(true);
			hardcore.SetActive(true);
		}
	}
	
	void OnDisable () {
		GUIButton.OnClick -= OnClick;
		WaveManager.onLevelCompleted -= OnGameCompleted;
		LevelScore.onGameOver -= OnGameOver;
	}

	public void ResetEvents () {
	}
	/// <summary>
	/// An error takes priority. A successful query whose path contains "/picture" keeps the
	/// returned texture instead of the text.
	/// </summary>
	void Callback(FBResult result)
	{
		lastResponseTexture = null;
		
		// Some platforms return the empty string instead of null.
		if (!string.IsNullOrEmpty(result.Error))
		{
			lastResponse = "Error Response:\n" + result.Error;
		}
		else if (!ApiQuery.Contains("/picture"))
		{
			lastResponse = "Success Response:\n" + result.Text;
		}
		else
		{
			lastResponseTexture = result.Texture;
			lastResponse = "Success Response:\n";
		}
	}
	void CallFBFeed()
	{
		Dictionary<string,string[]> feedProperties = null;
		if (IncludeFeedProperties)
		{
			feedProperties = FeedProperties;
		}
		// The link carries the user id when logged in and "guest" otherwise. The description uses
		// levelScore, so this needs a game-over or win handler to have run first.
		FB.Feed
			(
				toId: FeedToId,
				link: "https://apps.facebook.com/" + FB.AppId + "/?challenge_brag=" + (FB.IsLoggedIn ? FB.UserId : "guest"),
				linkName: string.Empty,
				linkCaption: string.Empty,
				linkDescription: "I just collected " + levelScore.GetTotalScore().ToString() + " points! Can you beat it?",
				picture: FeedPicture,
				mediaSource: FeedMediaSource,
				actionName: FeedActionName,
				actionLink: FeedActionLink,
				reference: FeedReference,
				properties: feedProperties,
				callback: Callback
				);
		
	}
}
