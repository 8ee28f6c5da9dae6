/*
 * Plays a projectile's firing sound, and an impact sound when it hits an enemy, through one
 * AudioSource found or added on its object. The setters fill in clips, volumes and pitch ranges
 * before EnableAudioSource plays the shot. SetProjectileReference subscribes to the projectile's
 * impact and kill events. An impact unsubscribes both at once, so a reference yields at most one
 * impact sound; a kill stops whatever is playing.
 */
using UnityEngine;
using System.Collections;

public class ShotAudioManager : MonoBehaviour {
	
	private AudioSource shotAudioSource;
	private AudioClip shotClip;
	private float shotVolume;
	private Vector2 pitchInterval;
	
	private AudioClip impactClip;
	private float impactVolume;
	private Vector2 impactPitchInterval;
	
	private Projectile projectile;
	
	#region Life-Cycle Methods
	private void OnDisable() {
		// Relies on SetProjectileReference having run, since projectile is used here. Stopping
		// coroutines keeps a pending delayed Stop from outliving the disable.
		projectile.EnemyImpact -= EnemyImpacted;
		projectile.ProjectileKilled -= ProjectileKilled;
		StopAllCoroutines();
	}
	
	public void EnableAudioSource() {
		// The source is created on the first shot and reused on later shots.
		if (shotAudioSource == null) {
			shotAudioSource = AddAudio();
		}
		
		shotAudioSource.clip = shotClip;
		// Random.Range with floats includes both ends, so the pitch lies in [x, y].
		shotAudioSource.pitch = Random.Range (pitchInterval.x, pitchInterval.y);
		shotAudioSource.volume = shotVolume;
		shotAudioSource.Play();
	}
	
	public IEnumerator DisableAfterImpacting() {
		if (shotAudioSource.clip != null) {
			// With no clip, Stop runs immediately inside StartCoroutine. Otherwise it waits
			// clip.length, the clip's unpitched duration.
			yield return new WaitForSeconds (shotAudioSource.clip.length);
		}
		shotAudioSource.Stop();
	}
	#endregion
	
	#region Setter Methods
	public void SetAudioClip (AudioClip shotClip) {
		this.shotClip = shotClip;
		
		if (this.shotClip == null) {
			Debug.LogWarning("Missing shot clip!");
		}
	}
	
	public void SetImpactAudioClip (AudioClip impactClip) {
		this.impactClip = impactClip;
		
		if (this.impactClip == null) {
			Debug.LogWarning("Missing impact shot clip!");
		}
	}
	
	public void SetVolume (float volume) {
		shotVolume = volume;
	}
	
	public void SetImpactVolume (float impactVolume) {
		this.impactVolume = impactVolume;
	}
	
	public void SetPitchInterval (Vector2 pitchInterval) {
		this.pitchInterval = pitchInterval;
	}
	
	public void SetImpactPitchInterval (Vector2 impactPitchInterval) {
		this.impactPitchInterval = impactPitchInterval;
	}
	
	public void SetProjectileReference(Projectile projectile) {
		// Unhooking the previous projectile first keeps one component from answering events from
		// two projectiles.
		if (this.projectile != null) {
			this.projectile.EnemyImpact -= EnemyImpacted;
			this.projectile.ProjectileKilled -= ProjectileKilled;
		}
		
		this.projectile = projectile;
		this.projectile.EnemyImpact += EnemyImpacted;
		this.projectile.ProjectileKilled += ProjectileKilled;
	}
	#endregion
	
	private void EnemyImpacted(Enemy enemy) {
		if (projectile != null) {
			projectile.EnemyImpact -= EnemyImpacted;
			projectile.ProjectileKilled -= ProjectileKilled;
		}
		
		// Arrow projectiles play no impact sound; the shot sound is left as it is.
		if (projectile.GetProjectileType() != Enumerators.ProjectileTypes.ARROW) {
			shotAudioSource.clip = impactClip;
			shotAudioSource.pitch = Random.Range(impactPitchInterval.x, impactPitchInterval.y);
			shotAudioSource.volume = impactVolume;
			shotAudioSource.Play();
			
			// Stops the source once the impact clip's length has passed.
			StartCoroutine("DisableAfterImpacting");
		}
	}
	
	#region Getter Methods
	public AudioSource GetAudioSource() {
		return shotAudioSource;
	}
	#endregion
	
	private void ProjectileKilled() {
		shotAudioSource.Stop();
	}
	
	private AudioSource AddAudio () {
		// Reuses an existing AudioSource on the object before adding one.
		AudioSource newAudioSource	= (AudioSource) GetComponent(typeof(AudioSource));
		
		if (newAudioSource == null) {
			newAudioSource = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		}
		
		newAudioSource.loop = false;
		
		return newAudioSource;
	}
}
