/*
 * Plays a flight sound with a random pitch for a moving object, then switches to an impact sound
 * when that object reports arrival. The setters store the clips, volume, pitch range and target
 * object. EnableAudioSource then reuses or adds an AudioSource and starts the fly clip. On
 * arrival, a coroutine stops playback after the impact clip ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class SunEnergyAudioManager : MonoBehaviour 
{
	private AudioSource sunEnergyAudioSource;
	private AudioClip flyClip;
	private AudioClip impactClip;
	private float volume;
	/// <summary>
	/// x is the lowest pitch and y the highest; each play picks a value between them, e.g. (0.9,
	/// 1.1).
	/// </summary>
	private Vector2 pitchInterval;
	private ObjectMovement sunEnergy;
	
	//BINDING & UNBINDING
	private void OnDisable()
	{
		if(sunEnergy != null)
			sunEnergy.OnArrival -=	OnArrival;
		StopAllCoroutines();
	}
	
	//PUBLIC FUNCTIONS
	public void EnableAudioSource()
	{
		
		if(sunEnergyAudioSource == null)
		{
			sunEnergyAudioSource = AddAudio(flyClip, volume, pitchInterval);
		}
        // Reapplied on every call so that values changed by the setters since the source was
        // created take effect.
        sunEnergyAudioSource.clip = flyClip;
        sunEnergyAudioSource.pitch = UnityEngine.Random.Range(pitchInterval.x, pitchInterval.y);
		sunEnergyAudioSource.volume = volume;
		sunEnergyAudioSource.Play();
	}
	
	//PRIVATE FUNCTIONS
	private IEnumerator DisableAfterPlaying()
	{
		// Stops at once when no clip is set.
		if(audio.clip != null)
			yield return new WaitForSeconds (audio.clip.length);
		audio.Stop ();
	}
	
	//ACCESSORS
	public void SetFlyAudioClip(AudioClip flyClip)
	{
		this.flyClip = flyClip;	
	}
	
	public void SetImpactAudioClip(AudioClip impactClip)
	{
		this.impactClip = impactClip;	
	}
	
	public void SetPitchInterval(Vector2 pitchInterval)
	{
		this.pitchInterval = pitchInterval;	
	}
	
	public void SetVolume(float volume)
	{
		this.volume = volume;	
	}
	
	public void SetObjectReference(ObjectMovement sunEnergyObject)
	{
		// Unsubscribing from the previous object keeps its arrival from playing this impact sound.
		if(sunEnergy != null)
			sunEnergy.OnArrival -= OnArrival;
		sunEnergy = sunEnergyObject;
		sunEnergy.OnArrival += OnArrival;
		gameObject.transform.position = sunEnergy.transform.position;
	}
	
	public AudioSource GetAudioSource()
	{
		return sunEnergyAudioSource;	
	}
	
	private AudioSource AddAudio(AudioClip clip, float volume, Vector2 pitchInterval)
	{
		AudioSource newAudio = gameObject.GetComponent<AudioSource>();
		if(newAudio == null)
			newAudio = (AudioSource) gameObject.AddComponent(typeof(AudioSource));

		newAudio.clip = clip;
		newAudio.loop = false;
		newAudio.pitch = UnityEngine.Random.Range(pitchInterval.x, pitchInterval.y);
		newAudio.volume = volume;
		return newAudio;
	}

    void OnArrival() 
	{
        sunEnergyAudioSource.clip = impactClip;
		sunEnergyAudioSource.Play ();
		StartCoroutine ("DisableAfterPlaying");
	}
}
