/*
 * Plays the game's sound effects in response to static events raised by towers, shooters, clicks,
 * selections and the sunbeam ability. Fixed-purpose sounds go through AudioSources created once in
 * Start, while shots, items, sun energy and towers each draw a manager from a pool that grows by
 * instantiating a prefab when no idle one exists. Tower managers move between an active list, a
 * free list and a playing subset, and the playing subset is kept within MAX_PLAYING_TOWERS by
 * evicting lower-level towers. The mute state is read from and written to PlayerPrefs and applied
 * through the global AudioListener volume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Every random clip pick indexes its list with Random.Range(0, Count), whose integer form excludes
/// the upper bound, so each clip list must hold at least one clip; an empty list gives index 0 and
/// the lookup throws.
/// </summary>
public class AudioManager : MonoBehaviour {
	// MEMBER VARIABLES

	[SerializeField]
	private int MAX_PLAYING_TOWERS = 3;
	[SerializeField]
	private List<AudioClip> pierceClips;
	/// <summary>
	/// Each pitch interval stores its lower bound in x and its upper bound in y, and a pitch is
	/// drawn between them with the float form of Random.Range.
	/// </summary>
	[SerializeField]
	private Vector2 piercePitchInterval;
	[SerializeField]
	private float pierceVolume;
	[SerializeField]
	private List<AudioClip> splashClips;
	[SerializeField]
	private Vector2 splashPitchInterval;
	[SerializeField]
	private float splashVolume;
	[SerializeField]
	private List<AudioClip> splashImpactClips;
	[SerializeField]
	private Vector2 splashImpactPitchInterval;
	[SerializeField]
	private float splashImpactVolume;
	[SerializeField]
	private List<AudioClip> mouseClickClips;
	[SerializeField]
	private Vector2 mouseClickPitchInterval;
	[SerializeField]
	private float mouseClickVolume;
	private AudioSource audioMouseClick;
	[SerializeField]
	private List<AudioClip> towerBuildFailedClips;
	[SerializeField]
	private Vector2 towerBuildFailedPitchInterval;
	[SerializeField]
	private float towerBuildFailedVolume;
	private AudioSource audioTowerBuildFailed;
	[SerializeField]
	private List<AudioClip> towerDestroyedClips;
	[SerializeField]
	private Vector2 towerDestroyedPitchInterval;
	[SerializeField]
	private float towerDestroyedVolume;
	private AudioSource audioTowerDestroyed;
	[SerializeField]
	private List<AudioClip> destroySelectedClips;
	[SerializeField]
	private Vector2 destroySelectedPitchInterval;
	[SerializeField]
	private float destroySelectedVolume;
	[SerializeField]
	private List<AudioClip> abilitySelectedClips;
	[SerializeField]
	private Vector2 abilitySelectedPitchInterval;
	[SerializeField]
	private float abilitySelectedVolume;
	/// <summary>
	/// Shared by the destroy-selected and ability-selected sounds, which is why those handlers set
	/// its volume on every play.
	/// </summary>
	private AudioSource audioGUISelection;
	[SerializeField]
	private List<AudioClip> abilityActivationClips;
	[SerializeField]
	private Vector2 abilityActivationPitchInterval;
	[SerializeField]
	private float abilityActivationVolume;
	private AudioSource audioAbilityActivation;
	[SerializeField]
	private List<AudioClip> abilityIdleClips;
	[SerializeField]
	private Vector2 abilityIdlePitchInterval;
	[SerializeField]
	private float abilityIdleVolume;
	private AudioSource audioAbilityIdle;
	[SerializeField]
	private List<AudioClip> abilityFilledClips;
	[SerializeField]
	private Vector2 abilityFilledPitchInterval;
	[SerializeField]
	private float abilityFilledVolume;
	private AudioSource audioAbilityFilled;
	[SerializeField]
	private GameObject preLevelStingerObject;
	[SerializeField]
	private AudioClip preLevelStingerClip;
	[SerializeField]
	private float preLevelStingerVolume;
	private AudioSource audioPreLevelStinger;
	[SerializeField]
	private List<AudioClip> fireJarClips;
	[SerializeField]
	private Vector2 fireJarPitchInterval;
	[SerializeField]
	private float fireJarVolume;
	[SerializeField]
	private List<AudioClip> freezeJarClips;
	[SerializeField]
	private Vector2 freezeJarPitchInterval;
	[SerializeField]
	private float freezeJarVolume;
	[SerializeField]
	private List<AudioClip> mysticJarClips;
	[SerializeField]
	private Vector2 mysticJarPitchInterval;
	[SerializeField]
	private float mysticJarVolume;
	[SerializeField]
	private List<AudioClip> sunEnergyFlyClips;
	[SerializeField]
	private Vector2 sunEnergyFlyPitchInterval;
	[SerializeField]
	private float sunEnergyFlyVolume;
	[SerializeField]
	private List<AudioClip> sunEnergyImpactClips;
	[SerializeField]
	private Vector2 sunEnergyImpactPitchInterval;
	[SerializeField]
	private float sunEnergyImpactVolume;

	/// <summary>
	/// Prefabs that the pools instantiate when every existing manager of that kind is busy.
	/// </summary>
	[SerializeField]
	private ShotAudioManager shotAudioPrefab;
	[SerializeField]
	private ItemAudioManager itemAudioPrefab;
	[SerializeField]
	private TowerAudioManager towerAudioPrefab;
	[SerializeField]
	private SunEnergyAudioManager sunEnergyAudioPrefab;

	/// <summary>
	/// Pooled managers are reused once their AudioSource is no longer playing, so these lists only
	/// grow.
	/// </summary>
	private List<ShotAudioManager> shotAudioManagers;
	private List<ItemAudioManager> itemAudioManagers;
	/// <summary>
	/// Managers currently bound to a built tower; every playing manager is also in this list.
	/// </summary>
	private List<TowerAudioManager> activeTowerAudioManagers;
	/// <summary>
	/// Free tower managers, returned here when their tower is removed and taken back by
	/// GetTowerAudioManager.
	/// </summary>
	private List<TowerAudioManager> deactiveTowerAudioManagers;
	/// <summary>
	/// Subset of the active managers allowed to sound; additions and evictions keep its size at or
	/// below MAX_PLAYING_TOWERS.
	/// </summary>
	private List<TowerAudioManager> playingTowerAudioManagers;
	private List<SunEnergyAudioManager> sunEnergyAudioManagers;

	/// <summary>
	/// Mirrors the "IsMuted" PlayerPrefs entry, where 1 means muted.
	/// </summary>
	private bool isMuted;

	// MONO FUNCTIONS

	void Start() {
		// Every handler subscribed in OnEnable uses these lists and sources, so they are only
		// usable once Start has run.
		shotAudioManagers = new List<ShotAudioManager> ();
		itemAudioManagers = new List<ItemAudioManager> ();
		sunEnergyAudioManagers = new List<SunEnergyAudioManager> ();

		activeTowerAudioManagers = new List<TowerAudioManager> ();
		playingTowerAudioManagers = new List<TowerAudioManager> ();
		deactiveTowerAudioManagers = new List<TowerAudioManager> ();

		// Create click source
		audioMouseClick = gameObject.AddComponent (typeof(AudioSource)) as AudioSource;

		// Create ability idle source
		audioAbilityIdle = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

		// Create GUI selection source
		audioGUISelection = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

		// Create tower destroyed source on its own child, as it is moved to the tower
		audioTowerDestroyed = new GameObject("TowerDestroyedAudio").AddComponent(typeof(AudioSource)) as AudioSource;
		// Parenting keeps the child with this manager; its world position is then set per play in
		// OnTowerDestroyed.
		audioTowerDestroyed.transform.parent = transform;

		// Create ability filled source
		audioAbilityFilled = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

		// Create tower build failed source on its own child, as it is moved to the failed build
		audioTowerBuildFailed = new GameObject("TowerBuildFailedAudio").AddComponent(typeof(AudioSource)) as AudioSource;
		audioTowerBuildFailed.transform.parent = transform;

		// Create ability activation source
		audioAbilityActivation = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

		// Only the ability idle sound loops
		audioMouseClick.loop = false;
		audioAbilityIdle.loop = true;
		audioGUISelection.loop = false;
		audioTowerDestroyed.loop = false;
		audioAbilityFilled.loop = false;
		audioTowerBuildFailed.loop = false;
		audioAbilityActivation.loop = false;

		// Set volumes of audio sources
		audioMouseClick.volume = mouseClickVolume;
		// The GUI selection source gets no volume here because each selection handler assigns its
		// own volume before playing.
		audioAbilityIdle.volume = abilityIdleVolume;
		audioAbilityFilled.volume = abilityFilledVolume;
		audioTowerDestroyed.volume = towerDestroyedVolume;
		audioTowerBuildFailed.volume = towerBuildFailedVolume;
		audioAbilityActivation.volume = abilityActivationVolume;

		// Restore the saved mute state and show it on the mute button
		isMuted = (PlayerPrefs.GetInt ("IsMuted") == 1);
		// Needs an object tagged "Mute" carrying a GUIButton, otherwise GetComponent is called on
		// null and Start throws. A missing key reads as 0, so the game starts unmuted.
		GameObject.FindGameObjectWithTag("Mute").GetComponent<GUIButton>().SetPressed(isMuted);
		AudioListener.volume = (isMuted ? 0 : 1);

		// Instantiate and save pre-level sting audio source
		preLevelStingerObject = (GameObject)Instantiate(preLevelStingerObject);
		// The serialized prefab field was overwritten just above with the instance, so this source
		// and OnLoadLevel both act on the copy.
		audioPreLevelStinger = preLevelStingerObject.AddComponent(typeof(AudioSource)) as AudioSource;
		audioPreLevelStinger.clip = preLevelStingerClip;
		audioPreLevelStinger.volume = preLevelStingerVolume;
		// The sting object survives scene loads, so the sting started in OnLoadLevel keeps playing
		// into the next level.
		DontDestroyOnLoad (preLevelStingerObject);
	}

	/// <summary>
	/// The events are static, so each subscription here is paired with a removal in OnDisable to
	/// stop events reaching a disabled manager.
	/// </summary>
	void OnEnable() {
		GUIButton.OnClick += OnGUIButtonClicked;
		Shooter.SomeoneShot += OnShotFired;
		TowerMerge.onTowerSold += OnTowerDestroyed;
		TowerMerge.OnTowerPlaced += OnTowerBuilt;
		TowerMerge.OnTowerRemoved += OnTowerRemoved;
		TowerMerge.TowerBuildFailed += OnTowerBuildFailed;
		TowerMerge.OnCrystalTowerBuilt += OnCrystalTowerBuilt;
		Clickable.SomethingClicked += OnMouseClicked;
		GameOverManager.OnLoadLevel += OnLoadLevel;
		SelectionManager.OnItemUsed += OnItemUsed;
		SunbeamAbility.OnChargeFilled += OnAbilityChargeFilled;
		SunbeamAbility.OnSunEnergySpawned += OnSunEnergySpawned;
		SunbeamAbility.OnSunBeamActivation += OAbilityActivation;
		SelectionManager.onElementSelected += OnSomethingSelected;
	}

	void OnDisable() {
		GUIButton.OnClick -= OnGUIButtonClicked;
		Shooter.SomeoneShot -= OnShotFired;
		TowerMerge.onTowerSold -= OnTowerDestroyed;
		TowerMerge.OnTowerPlaced -= OnTowerBuilt;
		TowerMerge.OnTowerRemoved -= OnTowerRemoved;
		TowerMerge.TowerBuildFailed -= OnTowerBuildFailed;
		TowerMerge.OnCrystalTowerBuilt -= OnCrystalTowerBuilt;
		Clickable.SomethingClicked -= OnMouseClicked;
		GameOverManager.OnLoadLevel -= OnLoadLevel;
		SelectionManager.OnItemUsed -= OnItemUsed;
		SunbeamAbility.OnChargeFilled -= OnAbilityChargeFilled;
		SunbeamAbility.OnSunEnergySpawned -= OnSunEnergySpawned;
		SunbeamAbility.OnSunBeamActivation -= OAbilityActivation;
		SelectionManager.onElementSelected -= OnSomethingSelected;
	}

	// FUNCTIONS

	private void AddPlayingAudioManager(TowerAudioManager towerAudioManager) {
		// Under the cap the new manager simply joins. At the cap, a tower type with no playing
		// manager yet is preferred: the first type in enum order that holds two or more playing
		// managers gives up its lowest level one. Example with cap 3: playing A1, A2, B1 and a new
		// C1 arrives; C has none, A has two, so A1 is evicted and C1 joins.
		if (playingTowerAudioManagers.Count < MAX_PLAYING_TOWERS) {
			playingTowerAudioManagers.Add (towerAudioManager);
			towerAudioManager.gameObject.SetActive(true);
		} else {
			// Check to see if there are any other tower audio managers of the same type
			if (playingTowerAudioManagers.Count(towerManagers => towerManagers.GetTowerType() == towerAudioManager.GetTowerType()) == 0) {
				// Enum.GetValues returns the types in order of their underlying values, which
				// decides which duplicated type loses a manager first.
				foreach (Enumerators.TowerTypes towerType in Enum.GetValues(typeof(Enumerators.TowerTypes))) {
					// Find all towers in playing map greater than one
					List<TowerAudioManager> findAllTowers = playingTowerAudioManagers.FindAll(manager => manager.GetTowerType() == towerType);
					// If no type has a duplicate, the loop ends without returning; with no
					// same-type manager playing, the list below is empty and the new manager is
					// handed to DisableAfterBuilding.
					if (findAllTowers.Count > 1) {
						// Find the lowest level one
						TowerAudioManager removeTower = findAllTowers.OrderBy(manager => manager.GetTowerLevel()).First();
						// Remove it from the playing tower audio managers and add the tower audio manager
						playingTowerAudioManagers.Remove(removeTower);
						// Deactivate the tower that is being removed
						removeTower.DisableAfterBuilding();
						// Add it to the playing tower audio managers
						playingTowerAudioManagers.Add(towerAudioManager);
						towerAudioManager.gameObject.SetActive(true);
						return;
					}
				}
			}
			// Sort the tower audio managers by the lowest tower level again
			List<TowerAudioManager> towerManagersOfType = playingTowerAudioManagers.FindAll(manager => manager.GetTowerType() == towerAudioManager.GetTowerType());
			// When the new tower's type is already playing, only a strictly lower level manager of
			// that type is swapped out; equal levels keep the old one, e.g. playing A2 versus new
			// A2 leaves A2 playing.
			TowerAudioManager lowestLevelTower = towerManagersOfType.OrderBy(manager => manager.GetTowerLevel()).FirstOrDefault();
			// Check if there is one and it has a lower level than the current tower
			if (lowestLevelTower != null && lowestLevelTower.GetTowerLevel() < towerAudioManager.GetTowerLevel()) {
				playingTowerAudioManagers.Remove(lowestLevelTower);
				lowestLevelTower.DisableAfterBuilding();
				playingTowerAudioManagers.Add(towerAudioManager);
				towerAudioManager.gameObject.SetActive(true);
			}
			// Otherwise, the new tower's audio is disabled after building
			else {
				// The manager stays in the active list, so RemovePlayingAudioManager can later
				// promote it into the playing set.
				towerAudioManager.DisableAfterBuilding();
			}
		}
	}

	private void RemovePlayingAudioManager(TowerAudioManager towerAudioManager) {
		// Removing a manager that was not playing frees no slot, so nothing is promoted.
		if (playingTowerAudioManagers.Contains (towerAudioManager)) {
			playingTowerAudioManagers.Remove (towerAudioManager);
			// OnTowerRemoved takes the manager out of the active list before calling here, so it
			// cannot be picked as its own replacement.
			List<TowerAudioManager> removeTowers = activeTowerAudioManagers.FindAll(manager => manager.GetTowerType() == towerAudioManager.GetTowerType() && playingTowerAudioManagers.Contains (manager) == false);
			// Check if there are any non-playing tower managers of the same type
			if (removeTowers.Count > 0) {
				// OrderBy is ascending, so Last gives the highest level non-playing manager of the
				// same type.
				TowerAudioManager higherLevelAudioManager = removeTowers.OrderBy(manager => manager.GetTowerLevel()).Last();
				playingTowerAudioManagers.Add (higherLevelAudioManager);
				higherLevelAudioManager.gameObject.SetActive(true);
			} else {
				// With no same-type candidate, the highest level non-playing manager of any type
				// fills the slot; when every active manager is already playing, the slot stays
				// empty.
				TowerAudioManager higherLevelAudioManager = activeTowerAudioManagers.FindAll(manager => playingTowerAudioManagers.Contains(manager) == false).OrderByDescending(manager => manager.GetTowerLevel()).FirstOrDefault();
				if (higherLevelAudioManager != null) {
					playingTowerAudioManagers.Add (higherLevelAudioManager);
					higherLevelAudioManager.gameObject.SetActive(true);
				}
			}
		}
	}

	private TowerAudioManager GetTowerAudioManager(Tower tower) {
		// The tower argument is not used; any free manager whose GameObject is inactive is reused,
		// and null tells OnTowerBuilt to instantiate one.
		foreach (TowerAudioManager towerManager in deactiveTowerAudioManagers) {
			if (towerManager.gameObject.activeSelf == false) {
				activeTowerAudioManagers.Add (towerManager);
				// Removing from the list being enumerated is followed at once by return, so the
				// loop never advances over the changed list.
				deactiveTowerAudioManagers.Remove (towerManager);
				return towerManager;
			}
		}
		return null;
	}

	private ShotAudioManager GetShotAudioManager(Vector3 shooterPosition) {
		// A manager counts as free once its AudioSource has stopped; if all are playing a new one
		// is made and the pool grows by one.
		ShotAudioManager shotAudioManager = shotAudioManagers.Find(sam => sam.GetAudioSource().isPlaying == false);
		if (shotAudioManager == null) {
			Debug.Log ("Instantiate");
			// Logs each time the pool has to grow.
			shotAudioManager = (ShotAudioManager)Instantiate(shotAudioPrefab);
			shotAudioManager.transform.parent = this.transform;
			shotAudioManagers.Add (shotAudioManager);
		}
		shotAudioManager.transform.position = shooterPosition;
		return shotAudioManager;
	}

	private ItemAudioManager GetItemAudioManager() {
		// Same reuse-or-instantiate pool as for shots, shared by item use and crystal tower
		// sounds.
		ItemAudioManager itemAudioManager = itemAudioManagers.Find (iam => iam.GetAudioSource ().isPlaying == false);
		if (itemAudioManager == null) {
			itemAudioManager = (ItemAudioManager)Instantiate (itemAudioPrefab);
			itemAudioManager.transform.parent = this.transform;
			itemAudioManagers.Add (itemAudioManager);
		}
		return itemAudioManager;
	}

	private SunEnergyAudioManager GetSunEnergyAudioManager() {
		// Same reuse-or-instantiate pool rule, keyed on the manager's AudioSource not playing.
		SunEnergyAudioManager sunEnergyAudioManager = sunEnergyAudioManagers.Find(seam => seam.GetAudioSource().isPlaying == false);
		if (sunEnergyAudioManager == null) {
			sunEnergyAudioManager = (SunEnergyAudioManager)Instantiate(sunEnergyAudioPrefab);
			sunEnergyAudioManager.transform.parent = this.transform;
			sunEnergyAudioManagers.Add(sunEnergyAudioManager);
		}
		return sunEnergyAudioManager;
	}

	/// <summary>
	/// Clears the per-source mute flag on the four click-driven sources; this is separate from the
	/// global mute that ToggleMuted applies through AudioListener.volume.
	/// </summary>
	public void UnmuteClickTriggeredAudio() {
		audioMouseClick.mute = false;
		audioGUISelection.mute = false;
		audioTowerDestroyed.mute = false;
		audioTowerBuildFailed.mute = false;
	}

	/// <summary>
	/// Does not update the mute button's pressed state; Start does that when it restores the saved
	/// value.
	/// </summary>
	public void ToggleMuted() {
		isMuted = !isMuted;
		// Saving on each toggle lets Start restore the choice on the next run.
		PlayerPrefs.SetInt ("IsMuted", (isMuted ? 1 : 0));
		// Listener volume 0 silences every AudioSource in the scene at once, including the sting
		// object that survives scene loads.
		AudioListener.volume = (isMuted ? 0 : 1);
	}
	public bool GetIsMuted() {
		return isMuted;
	}

	private void OnSomethingSelected(SelectedObject selection) {
		// Reads selectedTower's type, so the selection must carry a non-null tower. The two checks
		// are independent, so both sounds could play for one selection.
		if (selection.selectedTower.towerType == Enumerators.TowerTypes.DESTROY_TOWER) {
			OnDestroySelected();
		}
		// Compares against the item type name as it stands in Enumerators.ItemTypes.
		if (selection.selectedItem == Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF) {
			OnAbilitySelected ();
		}
	}

	// EVENT FUNCTIONS

	private void OnTowerBuildFailed(Vector3 position) {
		// Moving the child source to the failed spot places the sound in the world; the same
		// source is moved to the origin when an ability selection is refused.
		audioTowerBuildFailed.gameObject.transform.position = position;
		audioTowerBuildFailed.clip = towerBuildFailedClips [UnityEngine.Random.Range (0, towerBuildFailedClips.Count)];
		audioTowerBuildFailed.pitch = UnityEngine.Random.Range (towerBuildFailedPitchInterval.x, towerBuildFailedPitchInterval.y);
		audioTowerBuildFailed.Play ();
	}

	private void OnMouseClicked() {
		// Shared by object clicks and GUI button clicks, so a new click restarts the source with a
		// fresh clip and pitch.
		audioMouseClick.clip = mouseClickClips [UnityEngine.Random.Range (0, mouseClickClips.Count)];
		audioMouseClick.pitch = UnityEngine.Random.Range (mouseClickPitchInterval.x, mouseClickPitchInterval.y);
		audioMouseClick.Play ();
	}

	/// <summary>
	/// The button name is ignored; every GUI button gives the same click sound.
	/// </summary>
	private void OnGUIButtonClicked(string buttonName) {
		OnMouseClicked ();
	}

	private void OnTowerDestroyed(Tower tower) {
		// Uses the child source so the sound sits at the tower's position, as with failed builds.
		audioTowerDestroyed.gameObject.transform.position = tower.gameObject.transform.position;
		audioTowerDestroyed.clip = towerDestroyedClips[UnityEngine.Random.Range(0, towerDestroyedClips.Count)];
		audioTowerDestroyed.pitch = UnityEngine.Random.Range(towerDestroyedPitchInterval.x, towerDestroyedPitchInterval.y);
		audioTowerDestroyed.Play();
	}

	private void OnDestroySelected() {
		audioGUISelection.clip = destroySelectedClips [UnityEngine.Random.Range (0, destroySelectedClips.Count)];
		audioGUISelection.pitch = UnityEngine.Random.Range (destroySelectedPitchInterval.x, destroySelectedPitchInterval.y);
		// Volume is set per play because audioGUISelection also plays the ability-selected sound
		// at its own volume.
		audioGUISelection.volume = destroySelectedVolume;
		audioGUISelection.Play ();
	}

	private void OnAbilitySelected() {
		// Only when SelectionManager reports the ability can be activated does the selection sound
		// play.
		if (SelectionManager.GetCanActivateAbility ()) {
			audioGUISelection.clip = abilitySelectedClips [UnityEngine.Random.Range (0, abilitySelectedClips.Count)];
			audioGUISelection.pitch = UnityEngine.Random.Range (abilitySelectedPitchInterval.x, abilitySelectedPitchInterval.y);
			audioGUISelection.volume = abilitySelectedVolume;
			audioGUISelection.Play ();
		} else {
			// A refused ability selection reuses the failed-build sound, played at the world
			// origin.
			OnTowerBuildFailed (Vector3.zero);
		}
	}

	private void OAbilityActivation(bool isActivated) {
		// Activation plays a one-shot sound and starts the looping idle sound; false stops both,
		// ending the idle loop.
		if (isActivated) {
			audioAbilityActivation.clip = abilityActivationClips [UnityEngine.Random.Range (0, abilityActivationClips.Count)];
			audioAbilityActivation.pitch = UnityEngine.Random.Range (abilityActivationPitchInterval.x, abilityActivationPitchInterval.y);
			audioAbilityActivation.Play (); 

			audioAbilityIdle.clip = abilityIdleClips [UnityEngine.Random.Range (0, abilityIdleClips.Count)];
			audioAbilityIdle.pitch = UnityEngine.Random.Range (abilityIdlePitchInterval.x, abilityIdlePitchInterval.y);
			audioAbilityIdle.Play (); 
		} else {
			audioAbilityActivation.Stop ();
			audioAbilityIdle.Stop ();
		}
	}

	private void OnAbilityChargeFilled() {
		audioAbilityFilled.clip = abilityFilledClips[UnityEngine.Random.Range(0, abilityFilledClips.Count)];
		audioAbilityFilled.pitch = UnityEngine.Random.Range(abilityFilledPitchInterval.x, abilityFilledPitchInterval.y);
		audioAbilityFilled.Play ();
	}

	private void OnLoadLevel() {
		// Plays the pre-level sting
		preLevelStingerObject.GetComponent<AudioSource>().Play ();
		// The sting object is scheduled to destroy itself after one full clip length, so it lasts
		// exactly as long as the sting.
		preLevelStingerObject.GetComponent<DestroyAfterDelay> ().SetDestroyDelay (preLevelStingerClip.length);
		preLevelStingerObject.GetComponent<DestroyAfterDelay> ().StartDestruction ();
	}

	private void OnShotFired(Projectile projectile) {
		// The pooled manager is placed at the projectile's position when it is fetched.
		ShotAudioManager shotAudioManager = GetShotAudioManager(projectile.transform.position);
		shotAudioManager.SetProjectileReference (projectile);
		// ARROW projectiles get the pierce sound only; every other projectile type gets a splash
		// sound plus a separate impact clip.
		if (projectile.GetProjectileType () == Enumerators.ProjectileTypes.ARROW) {
			shotAudioManager.SetAudioClip (pierceClips [Mathf.RoundToInt (UnityEngine.Random.Range (0, pierceClips.Count))]);
			shotAudioManager.SetVolume (pierceVolume);
			shotAudioManager.SetPitchInterval (piercePitchInterval);
		} else {
			shotAudioManager.SetAudioClip (splashClips [UnityEngine.Random.Range (0, splashClips.Count)]);
			shotAudioManager.SetVolume (splashVolume);
			shotAudioManager.SetPitchInterval (splashPitchInterval);
			shotAudioManager.SetImpactAudioClip(splashImpactClips [UnityEngine.Random.Range (0, splashImpactClips.Count)]);
			shotAudioManager.SetImpactVolume (splashImpactVolume);
			shotAudioManager.SetImpactPitchInterval (splashImpactPitchInterval);
		}
		shotAudioManager.EnableAudioSource ();
	}

	private void OnItemUsed(Enumerators.ItemTypes itemType, Vector3 position) {
		ItemAudioManager itemAudioManager = GetItemAudioManager();
		// Only BOMB and FREEZE assign a clip, volume and pitch here; position and enabling happen
		// for every item type.
		if (itemType == Enumerators.ItemTypes.BOMB) {
			itemAudioManager.SetAudioClip (fireJarClips [Mathf.RoundToInt (UnityEngine.Random.Range (0, fireJarClips.Count))]);
			itemAudioManager.SetVolume (fireJarVolume);
			itemAudioManager.SetPitchInterval (fireJarPitchInterval);
		} else if (itemType == Enumerators.ItemTypes.FREEZE) {
			itemAudioManager.SetAudioClip (freezeJarClips [Mathf.RoundToInt (UnityEngine.Random.Range (0, freezeJarClips.Count))]);
			itemAudioManager.SetVolume (freezeJarVolume);
			itemAudioManager.SetPitchInterval (freezeJarPitchInterval);
		}
		itemAudioManager.gameObject.transform.position = position;
		itemAudioManager.EnableAudioSource ();
	}

	private void OnSunEnergySpawned(ObjectMovement sunEnergyObject) {
		SunEnergyAudioManager sunEnergyAudioManager = GetSunEnergyAudioManager ();
		// The fly and impact clips are drawn independently, but both use the fly volume and pitch
		// interval.
		sunEnergyAudioManager.SetFlyAudioClip (sunEnergyFlyClips[UnityEngine.Random.Range(0, sunEnergyFlyClips.Count)]);
		sunEnergyAudioManager.SetImpactAudioClip (sunEnergyImpactClips[UnityEngine.Random.Range(0, sunEnergyImpactClips.Count)]);
		sunEnergyAudioManager.SetVolume (sunEnergyFlyVolume);
		sunEnergyAudioManager.SetPitchInterval (sunEnergyFlyPitchInterval);
		sunEnergyAudioManager.SetObjectReference (sunEnergyObject);
		sunEnergyAudioManager.EnableAudioSource ();
	}

	private void OnCrystalTowerBuilt(Vector3 position) {
		ItemAudioManager itemAudioManager = GetItemAudioManager();
		// Crystal tower builds share the item pool and play a clip from the mystic jar list.
		itemAudioManager.SetAudioClip (mysticJarClips [UnityEngine.Random.Range(0, mysticJarClips.Count)]);
		itemAudioManager.SetVolume (mysticJarVolume);
		itemAudioManager.SetPitchInterval (mysticJarPitchInterval);
		itemAudioManager.gameObject.transform.position = position;
		itemAudioManager.EnableAudioSource ();
	}

	private void OnTowerBuilt(Tower tower) {
		// A free pooled manager is preferred; a freshly instantiated one is added to the active
		// list here, since GetTowerAudioManager only does that for reused ones.
		TowerAudioManager towerAudioManager = GetTowerAudioManager(tower);
		if (towerAudioManager == null) {
			towerAudioManager = (TowerAudioManager)Instantiate(towerAudioPrefab);
			activeTowerAudioManagers.Add (towerAudioManager);
		}
		// Copying the tower's position also lets OnTowerRemoved find this manager by comparing
		// positions.
		towerAudioManager.gameObject.transform.position = tower.gameObject.transform.position;
		towerAudioManager.transform.parent = this.transform;
		towerAudioManager.SetTowerLevel((int)tower.GetTowerLevel());
		towerAudioManager.SetTowerType (tower.GetTowerType ());
		AudioClip[] clips = tower.GetAudioClips ();
		// The tower must supply at least two clips and two volumes, since indices 0 and 1 are read
		// directly.
		towerAudioManager.SetAudioClips (clips[0], clips[1]);
		float[] volumes = tower.GetAudioVolumes();
		towerAudioManager.SetAudioVolumes (volumes[0], volumes[1]);
		towerAudioManager.SetFadeOutDelay (tower.GetFadeOutDelay ());
		towerAudioManager.SetTowerReference (tower);
		// The manager is activated before the cap check; AddPlayingAudioManager may then pass it
		// straight to DisableAfterBuilding.
		towerAudioManager.gameObject.SetActive (true);
		AddPlayingAudioManager (towerAudioManager);
	}

	private void OnTowerRemoved(Tower tower) {
		foreach (TowerAudioManager towerAudioManager in activeTowerAudioManagers) {
			// Managers are matched to towers by position only, using Unity's approximate Vector3
			// equality, and only the first match is removed.
			if (towerAudioManager.gameObject.transform.position == tower.gameObject.transform.position) {
				towerAudioManager.gameObject.SetActive(false);
				// Leaving the active list before RemovePlayingAudioManager runs keeps this manager
				// out of the replacement candidates. The return right after the removal means the
				// loop never advances over the changed list.
				activeTowerAudioManagers.Remove (towerAudioManager);
				deactiveTowerAudioManagers.Add (towerAudioManager);
				RemovePlayingAudioManager (towerAudioManager);
				return;
			}
		}
	}
}
