/*
 * Owns the menu audio: looping ambience and music, click and experience-bar effects, a start-game
 * stinger, and a pre-level stinger that outlives the scene. Start builds the AudioSources on this
 * object and reads the saved mute flag. OnEnable and OnDisable hook static game events, and their
 * handlers swap clips and play them. The music track index is static, so the highest track reached
 * carries over between scene loads and only ever moves up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MetaGameAudioManager : MonoBehaviour 
{
	// Mouse specific
	[SerializeField]
	List<AudioClip> mouseClickClips;
	[SerializeField]
	Vector2 mouseClickPitchInterval;
	[SerializeField]
	float mouseClickVolume;
	AudioSource audioMouseClick;

	// Experience Bar specific
	[SerializeField]
	List<AudioClip> experienceBarCountClips;
	[SerializeField]
	List<AudioClip> experienceBarDoneClips;
	[SerializeField]
	Vector2 experienceBarPitchInterval;
	[SerializeField]
	float experienceBarVolume;
	AudioSource audioExperienceBar;

	// Music specific
	[SerializeField]
	List<AudioClip> musicClips;
	[SerializeField]
	Vector2 musicPitchInterval;
	[SerializeField]
	float musicVolume;
	AudioSource audioMusic;

	// Ambience specific
	[SerializeField]
	List<AudioClip> ambienceClips;
	[SerializeField]
	Vector2 ambiencePitchInterval;
	[SerializeField]
	float ambienceVolume;
	AudioSource audioAmbience;

	// PreLevel Stinger
	[SerializeField]
	GameObject preLevelStingerObject;
	[SerializeField]
	AudioClip preLevelStingerClip;
	[SerializeField]
	float preLevelStingerVolume;
	AudioSource audioPreLevelStinger;

	// The start game stinger - the sunFX
	[SerializeField]
	AudioClip startGameStingerClip;
	[SerializeField]
	float startGameStingerVolume;
	AudioSource audioStartGameStinger;

	// If the volume is muted!
	bool isMuted;

	// The clip to be played based on the amount of cities unlocked
	static int musicLevelClip;

	// We need the map
	Map map;

	/// <summary>
	/// This is static like musicLevelClip, so once an intro has finished, later SetMap calls start
	/// the music right away in every scene.
	/// </summary>
	static bool isIntroDone = false;

	void Start() 
	{
		// Add on mouse click audio
		audioMusic = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		audioAmbience = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		audioMouseClick = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		audioExperienceBar = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		audioStartGameStinger = (AudioSource) gameObject.AddComponent(typeof(AudioSource));

		/* Sounds for Ambience Sources */
		audioAmbience.loop = true;
		audioAmbience.clip = ambienceClips[Random.Range(0, ambienceClips.Count)];
		audioAmbience.pitch = Random.Range (ambiencePitchInterval.x, ambiencePitchInterval.y); 
		audioAmbience.volume = ambienceVolume;
		audioAmbience.Play();

		/* Sounds for Music Sources */
		audioMusic.loop = true;
		// Uses the track index carried over from earlier scenes; it must be a valid index into
		// musicClips.
		audioMusic.clip = musicClips[musicLevelClip];
		audioMusic.pitch = Random.Range (musicPitchInterval.x, musicPitchInterval.y); 
		audioMusic.volume = musicVolume;

		/* Sounds for Mouse Sources */
		audioMouseClick.loop = false;
		// The clip is random since we we have more than one!
		audioMouseClick.clip = mouseClickClips[Random.Range(0, mouseClickClips.Count)];
		audioMouseClick.pitch = Random.Range (mouseClickPitchInterval.x, mouseClickPitchInterval.y); 
		audioMouseClick.volume = mouseClickVolume;
		
		/* Sounds for Experience Bar Sources */
		audioExperienceBar.loop = false;
		// The clip is random since we we have more than one!
		audioExperienceBar.clip = experienceBarCountClips[Random.Range(0, experienceBarCountClips.Count)];
		audioExperienceBar.pitch = Random.Range (experienceBarPitchInterval.x, experienceBarPitchInterval.y); 
		audioExperienceBar.volume = experienceBarVolume;

		// Music starts here only when City reports that it is set; otherwise it waits for SetMap
		// after the intro.
		if(City.GetIsSet())
		{
			audioMusic.Play();
		}

		// Check if we are muted or not
		isMuted = PlayerPrefs.GetInt("IsMuted") == 1 ? true : false;
		GameObject.FindGameObjectWithTag("Mute").GetComponent<GUIButton>().SetPressed(isMuted);
		AudioListener.volume = isMuted ? 0 : 1;
		
		// Instantiate pre level prefab
		preLevelStingerObject = (GameObject) Instantiate(preLevelStingerObject);
		audioPreLevelStinger = (AudioSource) preLevelStingerObject.AddComponent(typeof(AudioSource));
		audioPreLevelStinger.clip = preLevelStingerClip;
		audioPreLevelStinger.volume = preLevelStingerVolume;
		audioPreLevelStinger.Stop();
		DontDestroyOnLoad(preLevelStingerObject);
	}

	void OnEnable()
	{
		GUIButton.OnClick += OnGUIButtonClick;
		City.OnCityGainedExp += OnCityGainedExp;
		City.OnCityIsUnlocked += OnCityIsUnlocked;
		GameSunIntro.OnIntroDone += OnIntroDone;
		Clickable.SomethingClicked += OnMouseClicked;
		GameSunIntro.OnIntroStarted += OnIntroStarted;
		LoadingTips.OnSceneLoadingAllowed += OnSceneLoadingAllowed;
	}

	void OnDisable() 
	{
		GUIButton.OnClick -= OnGUIButtonClick;
		City.OnCityIsUnlocked -= OnCityIsUnlocked;
		City.OnCityGainedExp -= OnCityGainedExp;
		GameSunIntro.OnIntroDone -= OnIntroDone;
		Clickable.SomethingClicked -= OnMouseClicked;
		GameSunIntro.OnIntroStarted -= OnIntroStarted;
		LoadingTips.OnSceneLoadingAllowed -= OnSceneLoadingAllowed;
	}

	/// <summary>
	/// Runs once loading is allowed: the menu loops stop, and the surviving stinger object plays
	/// once and then destroys itself after exactly the clip's length. This needs the instantiated
	/// object to carry a DestroyAfterDelay component.
	/// </summary>
	void OnSceneLoadingAllowed()
	{
		// Stop any playing music and ambience!
		audioMusic.Stop();
		audioAmbience.Stop();

		// Start the stinger and destroy it after finish
		preLevelStingerObject.GetComponent<AudioSource>().Play();
		preLevelStingerObject.GetComponent<DestroyAfterDelay>().SetDestroyDelay(preLevelStingerClip.length);
		preLevelStingerObject.GetComponent<DestroyAfterDelay>().StartDestruction();
	}

	/* We don't really care what button name is sent. Only one type of guibutton. */
	void OnGUIButtonClick(string buttonName)
	{
		OnMouseClicked();
	}
	/* Plays a mouse click sound when you press stuff :D */
	void OnMouseClicked()
	{
		// Each click picks the clip and pitch anew, so repeated clicks sound different.
		audioMouseClick.clip = mouseClickClips[Mathf.RoundToInt(Random.Range(0, mouseClickClips.Count))];
		audioMouseClick.pitch = Random.Range (mouseClickPitchInterval.x, mouseClickPitchInterval.y); 
		audioMouseClick.Play();
	}

	// Validate how much exp was gained. start the experience bar music based on that.
	void OnCityGainedExp(int experienceAmount)
	{
		// Started by name, so the amount is passed as the single coroutine argument; gains that
		// overlap restart the count clip on the same source.
		StartCoroutine("PlayCityGainedExp", experienceAmount);
	}

	// Iterate the music when a new city has been unlocked
	void OnCityIsUnlocked(int cityID)
	{
		// The index only moves forward: unlocking the city with id 2 while track 0 plays sets it
		// to 2, and a later unlock of id 1 leaves it at 2.
		if (musicLevelClip < cityID) // cityID is 0-indexed, as Map numbers the cities
		{
			musicLevelClip = Mathf.Min(cityID, musicClips.Count - 1);
			// Only the clip is swapped here; nothing calls Play.
			audioMusic.clip = musicClips[musicLevelClip];
		}
	}

	// The map has been set so we set also the music clip to be played based on
	public void SetMap(Map map)
	{
		this.map = map;
		// Does nothing before Start has added the sources or before an intro has finished.
		if(audioMusic && isIntroDone)
		{
			// Clamps the unlocked count to the available tracks and never lowers the index: with 4
			// unlocked cities and 3 clips, min(3, 2) gives 2.
			musicLevelClip = Mathf.Max(musicLevelClip, Mathf.Min(map.GetUnlockedCities().Count-1, musicClips.Count-1));
			audioMusic.loop = true;
			audioMusic.clip = musicClips[musicLevelClip];
			audioMusic.pitch = Random.Range (musicPitchInterval.x, musicPitchInterval.y); 
			audioMusic.volume = musicVolume;
			audioMusic.Play();
		}
	}

	// The intro is done
	void OnIntroDone()
	{
		isIntroDone = true;
	}

	// We prepare the music to be played exactly with the sunFX event
	void OnIntroStarted()
	{
		// Stops the actual music and plays the stinger!
		audioMusic.loop = false;
		// Turning off looping lets the current music run to its end instead of repeating, while
		// the stinger plays over it.
		audioStartGameStinger.clip = startGameStingerClip;
		audioStartGameStinger.volume = startGameStingerVolume;
		audioStartGameStinger.Play();

	}

	/* Plays the music of count up and after a while stops it and plays the cashing music */
	IEnumerator PlayCityGainedExp(int experienceAmount)
	{
		// Start playing the count
		audioExperienceBar.clip = experienceBarCountClips[Random.Range(0, experienceBarCountClips.Count)];
		audioExperienceBar.pitch = Random.Range (experienceBarPitchInterval.x, experienceBarPitchInterval.y); 
		// The wait below is 0.03 s per point, capped at 4 s above 150 points; for example, 100
		// points waits 3 s before the done clip replaces the count clip on the same source.
		audioExperienceBar.Play();

		// Wait for a certain amount of time.
		yield return new WaitForSeconds(experienceAmount > 150 ? 4 : experienceAmount*.03f);

		// Play the gain! 
		audioExperienceBar.clip = experienceBarDoneClips[Random.Range(0, experienceBarDoneClips.Count)];
		audioExperienceBar.Play();
	}

}
