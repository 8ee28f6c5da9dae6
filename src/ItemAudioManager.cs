/*
 * Plays a configured clip once on demand, with a new random pitch for each play. The three setters
 * must be called before EnableAudioSource. On first use it reuses or adds the GameObject's
 * AudioSource, then starts it and schedules a stop once the clip's length has passed.
 */
using System.Collections;
using UnityEngine;

public class ItemAudioManager : MonoBehaviour 
{	
	// Item specific
	AudioSource itemAudioSource;
	AudioClip clip;
	float volume;
	Vector2 pitchInterval;

	/// <summary>
	/// Cancels any pending stop that EnableAudioSource started.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();
	}

	public void EnableAudioSource()
	{
		if(itemAudioSource == null)
		{
			itemAudioSource = AddAudio(clip, volume, pitchInterval);
		}

		itemAudioSource.clip = clip;
		itemAudioSource.pitch = Random.Range (pitchInterval.x, pitchInterval.y); 
		itemAudioSource.volume = volume;

		itemAudioSource.Play();

		//Disable after lenght of clip, in place of any earlier pending stop
		StopCoroutine("DisableAfterPlaying");
		StartCoroutine("DisableAfterPlaying");
	}
	IEnumerator DisableAfterPlaying()
	{
		// if it's not null wait till the clip is over.
		if(audio.clip != null)
		{
			yield return new WaitForSeconds(audio.clip.length);
		}	

		audio.Stop();
	}

	public void SetAudioClip(AudioClip clip)
	{
		this.clip = clip;
	}
	
	public void SetPitchInterval(Vector2 pitchInterval)
	{
		this.pitchInterval = pitchInterval;
	}
	
	public void SetVolume(float volume)
	{
		this.volume = volume;
	}

	public AudioSource GetAudioSource()
	{
		return itemAudioSource;
	}

	AudioSource AddAudio (AudioClip clip, float volume, Vector2 pitchInterval) 
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		
		if(audioSource == null)
		{
			audioSource = (AudioSource) gameObject.AddComponent(typeof(AudioSource));		
		}
		
		audioSource.clip = clip;
		audioSource.loop = false;
		audioSource.volume = volume;
		// Random.Range with floats includes both ends, so an interval of (1,1) gives a fixed
		// pitch.
		audioSource.pitch = Random.Range (pitchInterval.x, pitchInterval.y);
		
		return audioSource;
	}
}
