/*
 * Gives a tower a build sound and an idle sound on two AudioSources it adds to its own object in
 * Start. The setters must run before Start, since Start reads the clips, volumes and tower type.
 * For non-STATUS towers, the idle sound loops and takes over as the build clip nears its end.
 * Whenever a SlowTowerRadius under the tower raises OnSlowRadiusEnabled, the idle source replays
 * at a random pitch. A disable request during building waits until the build sound finishes.
 */
using UnityEngine;
using System.Collections;

public class TowerAudioManager : MonoBehaviour {
	
	private AudioSource buildAudioSource;
	private AudioSource	idleAudioSource;
	
	private AudioClip buildClip;
	private AudioClip idleClip;
	
	private float buildVolume;
	private float idleVolume;
	
	/// <summary>
	/// The Vector3 converts implicitly to Vector2, keeping 0.9 and 1.1 as the pitch range used for
	/// both sources.
	/// </summary>
	private Vector2 pitchInterval = new Vector3(0.9f, 1.1f);
	private float fadeOutDelay;
	
	private int towerLevel;
	private Tower tower;
	private Enumerators.TowerTypes towerType;
	
	private bool isBuilding = true;
	private bool disableAfterBuilding = false;
	
	private void Start() {
		buildAudioSource = AddAudio(buildClip, false, true, buildVolume);
		buildAudioSource.pitch = Random.Range(pitchInterval.x, pitchInterval.y);
		buildAudioSource.Play();
		// STATUS towers get a non-looping idle source and no build-to-idle handover, so their idle
		// sound plays only on slow-radius events.
		idleAudioSource = AddAudio(idleClip, (towerType != Enumerators.TowerTypes.STATUS)? true: false, false, idleVolume);
		
		if (towerType != Enumerators.TowerTypes.STATUS) {
			StartCoroutine(BuildAudioDelay());
		}
	}
	
	private void OnDisable() {
		StopAllCoroutines();
	}
	
	#region Setter Methods
	public void SetAudioClips(AudioClip buildClip, AudioClip idleClip) {
		this.buildClip = buildClip;
		
		if (this.buildClip == null) {
			Debug.LogWarning("Missing building clip!");
		}
		
		this.idleClip = idleClip;
		
		 // A missing idle clip goes unwarned only at tower level 1, and SetTowerLevel must run
		 // first for this check to see the level.
		 if (this.idleClip == null && towerLevel != 1) {
			Debug.LogWarning("Missing ilde clip!");
		}
	}
	
	public void SetAudioVolumes(float buildVolume, float idleVolume) {
		this.buildVolume = buildVolume;
		this.idleVolume = idleVolume;
	}
	
	public void SetTowerLevel(int towerLevel) {
		this.towerLevel = towerLevel;
	}
	
	public int GetTowerLevel() {
		return towerLevel;
	}
	
	public void SetTowerType(Enumerators.TowerTypes towerType) {
		this.towerType = towerType;
	}
	
	public Enumerators.TowerTypes GetTowerType() {
		return towerType;
	}
	
	public void SetFadeOutDelay(float fadeOutDelay) {
		this.fadeOutDelay = fadeOutDelay;
	}
	
	public void SetTowerReference(Tower tower) {
		// Unsubscribes from the previous tower's slow radius, if there is one, before switching.
		// Only the current tower's events then replay the idle sound.
		SlowTowerRadius slowTowerRadius = this.tower ? (SlowTowerRadius) this.tower.gameObject.GetComponentInChildren(typeof(SlowTowerRadius)) : null;
		if (this.tower && slowTowerRadius) {
			slowTowerRadius.OnSlowRadiusEnabled -= OnSlowRadiusEnabled;
		}
		
		this.tower = tower;
		
		slowTowerRadius = (SlowTowerRadius) tower.gameObject.GetComponentInChildren(typeof(SlowTowerRadius));
		if (slowTowerRadius) {
			slowTowerRadius.OnSlowRadiusEnabled += OnSlowRadiusEnabled;
		}
	}
	#endregion
	
	private void OnSlowRadiusEnabled() {
		idleAudioSource.pitch = Random.Range(pitchInterval.x, pitchInterval.y);
		idleAudioSource.Play();
	}
	
	private IEnumerator BuildAudioDelay() {
		if (buildClip != null) {
			// The handover starts fadeOutDelay seconds before the build clip ends; a 3 s clip with
			// a 0.5 delay switches at 2.5 s. With no build clip, the tower never leaves the
			// building state.
			yield return new WaitForSeconds(buildClip.length - fadeOutDelay);
			
			if (disableAfterBuilding) {
				// A disable requested mid-build happens here instead of the handover.
				gameObject.SetActive(false);
			} else {
				isBuilding = false;
				idleAudioSource.Play();
				buildAudioSource.Stop();
			}
		}
	}
	
	public void DisableAfterBuilding() {
		// Once building is over, the object hides at once; otherwise the request is remembered for
		// BuildAudioDelay.
		if (!isBuilding) {
			gameObject.SetActive(false);
		} else {
			disableAfterBuilding = true;
		}
	}
	
	private AudioSource AddAudio (AudioClip clip, bool isLooping, bool isPlayingOnAwake, float volume) {
		// Always adds a new component, so Start's two calls give the object two separate
		// AudioSources.
		AudioSource newAudio = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		
		newAudio.clip = clip;
		newAudio.loop = isLooping;
		newAudio.playOnAwake = isPlayingOnAwake;
		newAudio.volume = volume;
		
		return newAudio;
	}
}
