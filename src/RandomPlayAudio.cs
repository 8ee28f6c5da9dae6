/*
 * Plays a random clip from the list at a random pitch on its object's AudioSource. It reschedules
 * itself every minTime to maxTime seconds, starting from Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomPlayAudio : MonoBehaviour {
	
	[SerializeField] private List<AudioClip> sounds;
	
	[SerializeField] private float minTime = 5.0f;
	[SerializeField] private float maxTime = 10.0f;
	
	[SerializeField] private float minPitch = 1.0f;
	[SerializeField] private float maxPitch = 1.0f;
	
	float minPitchConv = 0.0f;
	float maxPitchConv = 0.0f;
	
	// Use this for initialization
	void Start () {
		minPitchConv = minPitch;
		maxPitchConv = maxPitch;
		Invoke("PlayRandom",minTime + (maxTime - minTime) * Random.value);
	}

	private void PlayRandom() {
		// A busy source skips this turn but keeps the timer running.
		if (audio.isPlaying) {
			Invoke("PlayRandom",minTime + (maxTime - minTime) * Random.value);
			return;
		}
		audio.clip = sounds[Random.Range(0, sounds.Count)];
		
		audio.pitch = minPitchConv + (maxPitchConv - minPitchConv) * Random.value;
		
		// The clip and pitch are set even when the object is inactive; only playback is skipped.
		if (gameObject.activeSelf) {
			audio.Play();
		}
		
		Invoke("PlayRandom",minTime + (maxTime - minTime) * Random.value);
	}
}
