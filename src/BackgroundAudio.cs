/*
 * Drives a layered soundtrack from gameplay events. Start adds one AudioSource per layer or
 * stinger to this object, and the looping music and ambience layers start playing at once, most of
 * them at zero volume. Handlers subscribed in OnEnable, plus pause and resume from the MenuManager
 * given to SetMenuManager, choose which layer should be audible. FadeToAudio starts coroutines
 * that raise the chosen layer to its GetMaxVolume level and lower the rest of its group to zero.
 * The spawn and removal handlers keep enemy and boss counts, which pick neutral, tense or war-mode
 * music; a win or loss plays end music once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackgroundAudio : MonoBehaviour
{
	//Audio clips
	[SerializeField] private AudioClip pauseClip;
	[SerializeField] private float pauseVolume;
	[SerializeField] private AudioClip ambienceMellowClip;
	[SerializeField] private float ambienceMellowVolume;
	[SerializeField] private AudioClip ambienceTenseClip;
	[SerializeField] private float ambienceTenseVolume;
	[SerializeField] private AudioClip musicWarModeClip;
	[SerializeField] private float musicWarModeVolume;
	[SerializeField] private AudioClip musicNeutralClip;
	[SerializeField] private float musicNeutralVolume;
	[SerializeField] private AudioClip musicWarTenseClip;
	[SerializeField] private float musicWarTenseVolume;
	[SerializeField] private AudioClip warModeStingerClip;
	[SerializeField] private float warModeStingerVolume;
	[SerializeField] private AudioClip pauseStingerClip;
	[SerializeField] private float pauseStingerVolume;
	[SerializeField] private AudioClip musicGameWonClip;
	[SerializeField] private float musicGameWonVolume;
	[SerializeField] private AudioClip gameWonStingerClip;
	[SerializeField] private float gameWonStingerVolume;
	[SerializeField] private AudioClip musicGameLostClip;
	[SerializeField] private float musicGameLostVolume;
	[SerializeField] private AudioClip gameLostStingerClip;
	[SerializeField] private float gameLostStingerVolume;
	[SerializeField] private AudioClip nextWaveStingerClip;
	[SerializeField] private float nextWaveStingerVolume;
	[SerializeField] private AudioClip nextWaveGoldStingerClip;
	[SerializeField] private AudioClip bountyGoldStingerClip;
	/// <summary>
	/// Each Vector2 interval holds a minimum in x and a maximum in y, and a value is drawn as x +
	/// (y - x) * Random.value; for example (0.9, 1.1) with Random.value 0.5 gives 1.0.
	/// </summary>
	[SerializeField] private Vector2 goldStingerPitchInterval;
	[SerializeField] private Vector2 goldStingerVolumeInterval;
	[SerializeField] private List<AudioClip> enemyReachGoalClips;
	[SerializeField] private Vector2 enemyReachGoalPitchInterval;
	[SerializeField] private Vector2 enemyReachGoalVolumeInterval;
	[SerializeField] private float enemyReachedGoalPlayDelay;
	[SerializeField] private List<AudioClip> lifeLostStingerClips;
	[SerializeField] private Vector2 lifeLostStingerPitchInterval;
	[SerializeField] private float lifeLostStingerVolume;
	[SerializeField] private List<AudioClip> enemyDeadClips;
	[SerializeField] private Vector2 enemyDeadPitchInterval;
	[SerializeField] private Vector2 enemyDeadVolumeInterval;

	/// <summary>
	/// All of these sources are components added to this GameObject by AddAudio in Start, so none
	/// exists before Start runs.
	/// </summary>
	private AudioSource audioPause;
	private AudioSource audioAmbienceMellow;
	private AudioSource audioAmbienceTense;
	private AudioSource audioMusicNeutral;
	private AudioSource audioMusicWarMode;
	private AudioSource audioMusicWarTense;
	private AudioSource audioMusicGameOver;
	private AudioSource audioStinger;
	private AudioSource audioGoldStinger;
	private AudioSource audioEndGameStinger;
	private AudioSource audioLifeLostStinger;
	private AudioSource audioEnemyDeadStinger;	
	private AudioSource audioEnemyReachedGoalStinger;

	/// <summary>
	/// FadeToAudio treats each list as a group: fading one member in fades every other audible
	/// member of that group out.
	/// </summary>
	private List<AudioSource> ambienceSources;
	private List<AudioSource> musicSources;
	/// <summary>
	/// The music layer most recently passed to FadeToAudio, or null; FadeOutMusic reads it to tell
	/// whether war mode is being entered.
	/// </summary>
	private AudioSource currentMusicSource;

	/// <summary>
	/// Set by whichever of OnGameWon or OnGameLost runs first, so the end music plays only once.
	/// </summary>
	private bool gameOverPlayed;

	[SerializeField] private float fadeTimeAmbience;
	[SerializeField] private float fadeTimeMusic;
	/// <summary>
	/// Fade-outs wait this many seconds before dropping, so the incoming layer is already rising
	/// while the old one holds.
	/// </summary>
	[SerializeField] private float fadeOutDelay;
	[SerializeField] private int enemySpawnThreshold = 12;
	[SerializeField] private int enemyOnScreenThreshold = 6;

	/// <summary>
	/// Raised and lowered by the spawn and removal events; the code sets no lower bound.
	/// </summary>
	private int enemiesOnScreen;
	private int bossesOnScreen;
	/// <summary>
	/// While true, OnEnemyReachedGoal skips the goal sound but still plays the life-lost stinger.
	/// </summary>
	private bool isEnemyReachedGoalDelayActive;

	private MenuManager menuManager;
	private AudioManager generalAudioManager;

	private void Start () {
		// The general audio manager's child sources are the ones MuteInGameAudio reaches; this
		// object's own sources are not among them.
		generalAudioManager = GameObject.FindGameObjectWithTag("GeneralAudioManager").GetComponent<AudioManager>();
		if(generalAudioManager == null) {
			Debug.LogError("GeneralAudioManager missing!");
		}

		ambienceSources = new List<AudioSource>();
		musicSources = new List<AudioSource>();

		// The pause loop is created without playing; EnablePauseMusic starts it.
		audioPause = AddAudio(pauseClip, true, false, pauseVolume);
		// Layers created with play-on-awake start now, and those at volume 0 keep running
		// silently, so a fade-in picks up mid-track instead of restarting; neutral music and
		// mellow ambience start audible.
		audioMusicNeutral = AddAudio(musicNeutralClip, true, true, musicNeutralVolume);
		audioMusicWarMode = AddAudio(musicWarModeClip, true, true, 0f);
		audioMusicWarTense = AddAudio(musicWarTenseClip, true, true, 0f);
		// Created with the won clip, but OnGameWon and OnGameLost each set their own clip before
		// playing.
		audioMusicGameOver = AddAudio(musicGameWonClip, true, true, 0f);
		audioAmbienceTense = AddAudio(ambienceTenseClip, true, true, 0f);
		audioAmbienceMellow = AddAudio(ambienceMellowClip, true, true, ambienceMellowVolume);
		audioStinger = AddAudio(warModeStingerClip, false, false, warModeStingerVolume);
		// This volume is rolled once here; OnDeadBounty and OnSkipToNextWave roll a new one each
		// play.
		audioGoldStinger = AddAudio(bountyGoldStingerClip, false, false, goldStingerVolumeInterval.x + (goldStingerVolumeInterval.y - goldStingerVolumeInterval.x) * Random.value);
		audioEndGameStinger = AddAudio(musicGameWonClip, false, false, musicGameWonVolume);
		// Each clip list needs at least one entry, or indexing element 0 throws.
		audioLifeLostStinger = AddAudio(lifeLostStingerClips[0], false, false, lifeLostStingerVolume);
		audioEnemyDeadStinger = AddAudio(enemyDeadClips[0], false, false, enemyDeadVolumeInterval.x + (enemyDeadVolumeInterval.y -enemyDeadVolumeInterval.x) * Random.value);
		audioEnemyReachedGoalStinger = AddAudio(enemyReachGoalClips[0], false, false, enemyReachGoalVolumeInterval.x + (enemyReachGoalVolumeInterval.y - enemyReachGoalVolumeInterval.x) * Random.value);

		// Sources outside both groups, such as the pause and game-over sources, are ignored by
		// FadeToAudio.
		musicSources.Add(audioMusicNeutral);
		musicSources.Add(audioMusicWarMode);
		musicSources.Add(audioMusicWarTense);

		ambienceSources.Add(audioAmbienceTense);
		ambienceSources.Add(audioAmbienceMellow);

		bossesOnScreen = 0;
		enemiesOnScreen = 0;
	}

	private void OnEnable() {
		Wave.onWaveStart += OnWaveStarted;
		Enemy.onEnemyDead += OnEnemyDead;
		Enemy.onDeadBounty += OnDeadBounty;
		Enemy.onEnemyReachedGoal += OnEnemyReachedGoal;
		LevelScore.onGameOver += OnGameLost;
		EnemyManager.onUnitSpawn += OnEnemySpawned;
		EnemyManager.onUnitDestroy += OnEnemyRemoved;
		WaveManager.onLevelCompleted += OnGameWon;
		WaveManager.onSkipToNextWave += OnSkipToNextWave;
		// If the menu manager is not set yet, SetMenuManager subscribes the pause handlers
		// instead.
		if (menuManager != null) {
			menuManager.onPause += OnPause;
			menuManager.onResume += OnResume;
		}
	}

	private void OnDisable() {
		Wave.onWaveStart -= OnWaveStarted;
		Enemy.onEnemyDead -= OnEnemyDead;
		Enemy.onDeadBounty -= OnDeadBounty;
		Enemy.onEnemyReachedGoal -= OnEnemyReachedGoal;
		LevelScore.onGameOver -= OnGameLost;
		EnemyManager.onUnitSpawn -= OnEnemySpawned;
		EnemyManager.onUnitDestroy -= OnEnemyRemoved;
		WaveManager.onLevelCompleted -= OnGameWon;
		WaveManager.onSkipToNextWave -= OnSkipToNextWave;
		menuManager.onPause -= OnPause;
		menuManager.onResume -= OnResume;
	}

	// Transitions smoothly between layers of audio
	private void FadeToAudio(AudioSource newAudioSource) {
		// A null argument takes both branches and fades every audible ambience and music layer
		// out.
		if (ambienceSources.Contains(newAudioSource) || newAudioSource == null) {
			// Stopping by name ends every ramp of that name on this behaviour, so an older fade
			// can't keep pushing a volume against the new ones.
			this.StopCoroutine("FadeInAmbience");
			this.StopCoroutine("FadeOutAmbience");

			foreach (AudioSource audioSource in ambienceSources) {
				// Sources already at zero get no fade-out coroutine.
				if (audioSource != newAudioSource && audioSource.volume > 0) {
					StartCoroutine("FadeOutAmbience", audioSource);
				}
			}
			if (newAudioSource != null) {
				StartCoroutine("FadeInAmbience", newAudioSource);
			}
		}

		if (musicSources.Contains(newAudioSource) || newAudioSource == null) {
			this.StopCoroutine("FadeInMusic");
			this.StopCoroutine("FadeOutMusic");

			currentMusicSource = newAudioSource;

			foreach (AudioSource audioSource in musicSources) {
				if (audioSource != newAudioSource && audioSource.volume > 0) {
					StartCoroutine("FadeOutMusic", audioSource);
				}
			}
			if (newAudioSource != null) {
				StartCoroutine("FadeInMusic", newAudioSource);
			}
		}
	}

	/// <summary>
	/// Every call adds a new AudioSource component, so Start leaves thirteen sources on this
	/// object.
	/// </summary>
	private AudioSource AddAudio (AudioClip clip, bool isLooping, bool isPlayOnAwake, float volume) {
		AudioSource newSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		newSource.clip = clip;
		newSource.loop = isLooping;
		newSource.playOnAwake = isPlayOnAwake;
		newSource.volume = volume;
		if (isPlayOnAwake) {
			newSource.Play();
		}
		return newSource;
	}

	// Return the intended volume for an audio source
	private float GetMaxVolume (AudioSource audioSource) {
		// Sources outside the two groups get -1, so a fade-in loop on them ends at once.
		if (audioSource == audioAmbienceMellow) {
			return ambienceMellowVolume;
		} else if (audioSource == audioAmbienceTense) {
			return ambienceTenseVolume;
		} else if (audioSource == audioMusicNeutral) {
			return musicNeutralVolume;
		} else if (audioSource == audioMusicWarMode) {
			return musicWarModeVolume;
		} else if (audioSource == audioMusicWarTense) {
			return musicWarTenseVolume;
		} else {
			return -1;
		}
	}

	// Mute all audio sources in the battle level
	private void MuteInGameAudio(bool isMuted) {
		// GetComponentsInChildren also returns sources on the manager's own object.
		Component[] childAudioSources = generalAudioManager.GetComponentsInChildren(typeof(AudioSource));

		for(int i = 0; i < childAudioSources.Length; i++) {
			((AudioSource)childAudioSources[i]).mute = isMuted;
		}
	}

	//Disable specific audio sources
	private void KillAudioSources(List<AudioSource> audioSources) {
		foreach(AudioSource audioSource in audioSources) {
			// Disabling stops a source for good here, since nothing in this class enables it
			// again.
			audioSource.enabled = false;
		}
	}

	
	public void SetMenuManager(MenuManager menuManager) {
		this.menuManager = menuManager;
		this.menuManager.onPause += OnPause;
		this.menuManager.onResume += OnResume;
	}

	private IEnumerator FadeInAmbience (AudioSource audioSource) {
		// Volume climbs by deltaTime / fadeTimeAmbience per frame, so with a fade time of 4
		// seconds a target of 0.5 is reached in about 2 seconds.
		while (audioSource.volume < GetMaxVolume(audioSource)) {
			audioSource.volume += Time.deltaTime / fadeTimeAmbience;
			yield return null;
		}
	}

	private IEnumerator FadeOutAmbience (AudioSource audioSource) {
		// The wait lets the incoming ambience start rising before this one drops.
		yield return new WaitForSeconds(fadeOutDelay);
		while (audioSource.volume > 0f) {
			audioSource.volume -= Time.deltaTime / fadeTimeAmbience;
			yield return null;
		}
	}

	private IEnumerator FadeInMusic (AudioSource audioSource) {
		// Entering war mode plays its stinger first and holds the music for 1.2 seconds.
		if (audioSource == audioMusicWarMode) {
			audioStinger.clip = warModeStingerClip;            
			audioStinger.volume = warModeStingerVolume;
			audioStinger.Play();
			yield return new WaitForSeconds(1.2f);
		}
		else {
			// A war-mode layer still at full volume means war mode is being left; FadeOutMusic
			// plays the stinger then, so the new layer waits the same 1.2 seconds.
			if (audioMusicWarMode.volume >= musicWarModeVolume)
				yield return new WaitForSeconds(1.2f);
		}

		while (audioSource.volume < GetMaxVolume(audioSource)) {
			audioSource.volume += Time.deltaTime / fadeTimeMusic;
			yield return null;
		}
	}

	private IEnumerator FadeOutMusic (AudioSource audioSource) {
		// When war mode is being entered, the outgoing layers hold during the stinger.
		if (currentMusicSource == audioMusicWarMode) {
			yield return new WaitForSeconds(1.2f);
		}
		else {
			if (audioMusicWarMode.volume >= musicWarModeVolume) {
				audioStinger.clip = warModeStingerClip;            
				audioStinger.volume = warModeStingerVolume;
				audioStinger.Play();
				// Together with the wait below, this holds the old layer 1.2 + fadeOutDelay / 2
				// seconds; a fadeOutDelay of 1 gives 0.7 + 1 = 1.7 seconds.
				yield return new WaitForSeconds(1.2f - fadeOutDelay / 2);
			}
		}
		yield return new WaitForSeconds(fadeOutDelay);

		while (audioSource.volume > 0f) {
			audioSource.volume -= Time.deltaTime / fadeTimeMusic;
			yield return null;
		}
	}

	private IEnumerator EnablePauseMusic () {
		// The general audio is muted first and click audio unmuted after, so menu clicks stay
		// audible.
		MuteInGameAudio(true);
		generalAudioManager.UnmuteClickTriggeredAudio();
		audioStinger.clip = pauseStingerClip;            
		audioStinger.volume = pauseStingerVolume;
		audioStinger.Play();
		// The pause loop plays at half volume for one frame, then at full volume.
		audioPause.volume = pauseVolume/2;
		audioPause.Play();
		yield return null;
		audioPause.volume = pauseVolume;

		// Layers are muted rather than stopped, so their playback positions and volumes survive
		// the pause.
		foreach (AudioSource audioSource in ambienceSources) {
			audioSource.mute = true;
		}
		foreach (AudioSource audioSource in musicSources) {
			audioSource.mute = true;
		}
	}

	private IEnumerator DisablePauseMusic () {
		MuteInGameAudio(false);
		// Replays whatever clip audioStinger holds now, which is the pause stinger unless another
		// event swapped it.
		audioStinger.Play();
		foreach (AudioSource audioSource in ambienceSources) {
			audioSource.mute = false;
		}
		foreach (AudioSource audioSource in musicSources) {
			audioSource.mute = false;
		}
		// The pause loop keeps playing for half a second after the layers return.
		yield return new WaitForSeconds(0.5f);
		audioPause.Stop();
	}

	private IEnumerator WaitForEnemyReachedGoalDelay (float clipLength) {
		// The goal sound is held back for the clip length plus enemyReachedGoalPlayDelay; a
		// 1.5-second clip with a 0.5 delay blocks it for 2 seconds.
		yield return new WaitForSeconds(clipLength + enemyReachedGoalPlayDelay);
		isEnemyReachedGoalDelayActive = false;
	}


	// Handle events
	private void OnPause() {
		// Stopping the opposite coroutine keeps a resume made under half a second earlier from
		// stopping the pause loop this call just started.
		this.StopCoroutine("DisablePauseMusic");
		this.StartCoroutine("EnablePauseMusic");
	}

	private void OnResume() {
		this.StopCoroutine("EnablePauseMusic");
		this.StartCoroutine("DisablePauseMusic");
	}
		
	private void OnGameWon() {
		if (!gameOverPlayed) {
			audioEndGameStinger.clip = gameWonStingerClip;
			audioEndGameStinger.volume = gameWonStingerVolume;
			audioEndGameStinger.Play();
			// The end stinger and end music sit on this object, so this muting leaves them
			// audible.
			MuteInGameAudio(true);		

			audioMusicGameOver.clip = musicGameWonClip;
			audioMusicGameOver.volume = musicGameWonVolume;
			audioMusicGameOver.Play();

			gameOverPlayed = true;

			KillAudioSources(ambienceSources);
			KillAudioSources(musicSources);
		}
	}			

	private void OnGameLost() {
		if (!gameOverPlayed) {
			audioEndGameStinger.clip = gameLostStingerClip;
			audioEndGameStinger.volume = gameLostStingerVolume;
			audioEndGameStinger.Play();
			MuteInGameAudio(true);

			audioMusicGameOver.clip = musicGameLostClip;
			audioMusicGameOver.volume = musicGameLostVolume;
			audioMusicGameOver.Play();

			gameOverPlayed = true;

			KillAudioSources(ambienceSources);
			KillAudioSources(musicSources);
		}
	}

	// Handle life lost
	private void OnEnemyReachedGoal (Enemy enemy) {
		if (!isEnemyReachedGoalDelayActive) {
			isEnemyReachedGoalDelayActive = true;

			// Random.Range with int arguments excludes the upper bound, so the index runs from 0
			// to Count - 1.
			audioEnemyReachedGoalStinger.clip = enemyReachGoalClips[Random.Range(0, enemyReachGoalClips.Count)];
			audioEnemyReachedGoalStinger.pitch = enemyReachGoalPitchInterval.x + (enemyReachGoalPitchInterval.y - enemyReachGoalPitchInterval.x) * Random.value;
			audioEnemyReachedGoalStinger.volume = enemyReachGoalVolumeInterval.x + (enemyReachGoalVolumeInterval.y - enemyReachGoalVolumeInterval.x) * Random.value;
			audioEnemyReachedGoalStinger.Play();

			StartCoroutine("WaitForEnemyReachedGoalDelay", audioEnemyReachedGoalStinger.clip.length);
		}

		// Each call reassigns and restarts this one source, so a new life-lost stinger cuts off
		// any still playing.
		audioLifeLostStinger.clip = lifeLostStingerClips[Random.Range(0, lifeLostStingerClips.Count)];
		audioLifeLostStinger.pitch = lifeLostStingerPitchInterval.x + (lifeLostStingerPitchInterval.y - lifeLostStingerPitchInterval.x) * Random.value;
		audioLifeLostStinger.volume = lifeLostStingerVolume;
		audioLifeLostStinger.Play();
	}

	// Handle enemy dead
	private void OnEnemyDead(Enemy enemy) {
		// The same single source is reused, so quick kills cut each other's sounds short.
		audioEnemyDeadStinger.clip = enemyDeadClips[Random.Range(0, enemyDeadClips.Count)];
		audioEnemyDeadStinger.pitch = enemyDeadPitchInterval.x + (enemyDeadPitchInterval.y - enemyDeadPitchInterval.x) * Random.value;
		audioEnemyDeadStinger.volume = enemyDeadVolumeInterval.x + (enemyDeadVolumeInterval.y - enemyDeadVolumeInterval.x) * Random.value;
		audioEnemyDeadStinger.Play();
	}

	// Handle gold count
	private void OnDeadBounty(int bountyAmount) {
		// The bounty amount is not used; every bounty sounds alike apart from the random pitch and
		// volume.
		audioGoldStinger.clip = bountyGoldStingerClip;
		audioGoldStinger.pitch = goldStingerPitchInterval.x + (goldStingerPitchInterval.y - goldStingerPitchInterval.x) * Random.value;
		audioGoldStinger.volume = goldStingerVolumeInterval.x + (goldStingerVolumeInterval.y - goldStingerVolumeInterval.x) * Random.value;
		audioGoldStinger.Play();
	}

	// Handle skip live wave audio
	private void OnSkipToNextWave() {
		audioStinger.clip = nextWaveStingerClip;
		audioStinger.volume = nextWaveStingerVolume;
		audioStinger.Play();
		// This shares the gold stinger source with OnDeadBounty and swaps its clip to the
		// next-wave version.
		audioGoldStinger.clip = nextWaveGoldStingerClip;
		audioGoldStinger.pitch = goldStingerPitchInterval.x + (goldStingerPitchInterval.y - goldStingerPitchInterval.x) * Random.value;
		audioGoldStinger.volume = goldStingerVolumeInterval.x + (goldStingerVolumeInterval.y - goldStingerVolumeInterval.x) * Random.value;
		audioGoldStinger.Play();
	}

	private void OnWaveStarted(Wave wave) {
		// if there are boss fighters in the new wave, transition to war mode
		// else, count all the monsters in all the subwaves, if greater than threshold, transition to only tense ambience
		// else, if greater than war threshold, transition to tense music
		// else, if not in mellow, transition to mellow music and ambience 
		int enemyQuant = 0;
		// The first BOSS entry found ends the method; quantities counted before it are not used.
		foreach(SubWave subWave in wave.subWaveSequence) {
			foreach(EnemyQuantity enemies in subWave.enemies) {
				if (enemies.unitType == Enumerators.EnemyTypes.BOSS) {
					// FadeToAudio acts only on the group holding its argument, so music and
					// ambience each need their own call.
					if(audioMusicWarMode.volume < musicWarModeVolume) {
						FadeToAudio(audioMusicWarMode);
					}

					if (audioAmbienceTense.volume < ambienceTenseVolume) {
						FadeToAudio(audioAmbienceTense);
					}
					return;
				}
				else {
					enemyQuant += enemies.quantity;
				}
			}
		}

		// While a boss from an earlier wave is alive, the current mix stays.
		if (bossesOnScreen > 0) {
			return;
		} else {
			// With a threshold of 12, subwaves of 5 and 8 enemies total 13 and fade only the
			// ambience to tense, leaving the music as it is.
			if (enemyQuant >= enemySpawnThreshold) {
				if (audioAmbienceTense.volume < ambienceTenseVolume) {
					FadeToAudio(audioAmbienceTense);
				}
			}
			else {
				// Below the wave-size threshold, the music is chosen from the enemies now on
				// screen, not from the wave size.
				if (enemiesOnScreen >= enemyOnScreenThreshold) {
					if (audioMusicWarTense.volume < musicWarTenseVolume) {
						FadeToAudio(audioMusicWarTense);
					}
				}
				else {
					if (audioMusicNeutral.volume < musicNeutralVolume) {
						FadeToAudio(audioMusicNeutral);
					}
				}

				if (audioAmbienceMellow.volume < ambienceMellowVolume) {
					FadeToAudio(audioAmbienceMellow);
				}
			}
		}
	}


	// Keep track of enemies on screen
	private void OnEnemySpawned(GameObject enemyObject) {
		enemiesOnScreen ++;
		// The spawned object must carry an Enemy component, or GetComponent returns null and this
		// line throws.
		if (enemyObject.GetComponent<Enemy>().GetEnemyType() == Enumerators.EnemyTypes.BOSS) {
			bossesOnScreen ++;
		}

		// Checking currentMusicSource stops each extra spawn from restarting the same fade.
		if (enemiesOnScreen >= enemyOnScreenThreshold && bossesOnScreen == 0 && currentMusicSource != audioMusicWarTense) {
			FadeToAudio(audioMusicWarTense);
		}
	}

	private void OnEnemyRemoved(GameObject enemyObject) {
		enemiesOnScreen --;
		if (enemyObject.GetComponent<Enemy>().GetEnemyType() == Enumerators.EnemyTypes.BOSS) {
			bossesOnScreen --;
			Debug.Log("Removed a boss, now there is: " + bossesOnScreen + " bosses on screen!");
			// Only the removal of the last boss changes the music.
			if (bossesOnScreen == 0) {
				if (enemiesOnScreen >= enemyOnScreenThreshold) {
					if (audioMusicWarTense.volume < musicWarTenseVolume) {
						FadeToAudio(audioMusicWarTense);
					}
				}
				else {
					if (audioMusicNeutral.volume < musicNeutralVolume) {
						FadeToAudio(audioMusicNeutral);
					}

					if (audioAmbienceMellow.volume < ambienceMellowVolume) {
						FadeToAudio(audioAmbienceMellow);
					}
				}
				// With a threshold of 6, three or fewer enemies call this fade to neutral music
				// whatever its volume, even after the branch above.
				if (enemiesOnScreen <= enemyOnScreenThreshold * 0.5f) {
					FadeToAudio(audioMusicNeutral);
				}
			}
		}
	}
}
