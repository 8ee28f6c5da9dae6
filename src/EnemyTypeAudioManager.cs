/*
 * Tracks the live enemies of one type and plays sounds for them in two ways. A random clip plays
 * when the spawn count passes a threshold. A repeating timer replays the source at a random
 * on-screen enemy's position. EnemyAudioManager sets the type and settings and forwards spawn,
 * removal and wave-start calls. Both paths share one AudioSource, and each skips playing while it
 * is busy.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyTypeAudioManager : MonoBehaviour {
	
	private Enumerators.EnemyTypes enemyType;
	private AudioSource audioSource;
	
	private List<AudioClip> audioClips;
	[SerializeField] private List<Enemy> enemiesOnScreen;
	
	private Vector2 pitchInterval;
	private Vector2 playInterval;
	
	private int enemiesSpawned;
	private int enemySpawnThreshold;
	
	private void OnEnable() {
		
		audioSource = (AudioSource) GetComponent(typeof(AudioSource));
		
		enemiesOnScreen = new List<Enemy>();
		
		enemiesSpawned = 0;
		
		audioSource.playOnAwake = false;
		audioSource.loop = false;
		
		// The delay is a uniform pick between playInterval.x and y. For example, x=5, y=7 and
		// Random.value 0.5 give 6 seconds.
		Invoke("PlayEnemySound", playInterval.x + (playInterval.y - playInterval.x) * Random.value);
	}
	
	private void OnDisable() {
		CancelInvoke("PlayEnemySound");
	}
	
	private void PlayEnemySound() {
		if (!audioSource.isPlaying && enemiesOnScreen.Count > 0) {
			// Moves the source to a random tracked enemy so the sound comes from it. Random.Range
			// with ints excludes the upper bound, so the index stays valid.
			audioSource.transform.position = enemiesOnScreen[Random.Range(0, enemiesOnScreen.Count)].transform.position;
			audioSource.Play();
		}
		
		// Rescheduled on every call, whether or not it played, so the loop runs until OnDisable
		// cancels it.
		Invoke("PlayEnemySound", playInterval.x + (playInterval.y - playInterval.x) * Random.value);
	}
	
	public void EnemySpawned(Enemy enemy) {
		enemiesOnScreen.Add(enemy);
		++enemiesSpawned;
		
		// With threshold 4, the fifth spawn plays a clip and resets the count. If the source is
		// busy, the count keeps growing and the next spawn that finds it idle plays.
		if (enemiesSpawned > enemySpawnThreshold && !audioSource.isPlaying) {
			PlayRandomClip();
			enemiesSpawned = 0;
		}
	}
	
	public void EnemyRemoved(Enemy enemy) {
		enemiesOnScreen.Remove(enemy);
	}
	
	public void ResetEnemiesSpawnedCount() {
		enemiesSpawned = 0;
	}
	
	private void PlayRandomClip() {
		if (audioClips == null || audioClips.Count == 0) {
			return;
		}
		audioSource.clip = audioClips[Random.Range(0, audioClips.Count)];
		audioSource.Play();
	}
	
	#region Setter Methods
	public void SetEnemyType(Enumerators.EnemyTypes enemyType) {
		this.enemyType = enemyType;
	}
	
	public void SetSpawnThreshold(int enemySpawnThreshold) {
		this.enemySpawnThreshold = enemySpawnThreshold;
	}
	
	public void SetAudioClips(List<AudioClip> audioClips) {
		this.audioClips = audioClips;
		
		if (audioClips == null) {
			Debug.LogWarning("Missing enemy clips for type " + enemyType + "!");
		}
	}
	
	public void SetVolume(float volume) {
		audioSource.volume = volume;
	}
	
	public void SetPitchInterval(Vector2 pitchInterval) {
		this.pitchInterval = pitchInterval;
	}
	
	public void SetPlayInterval(Vector2 playInterval) {
		this.playInterval = playInterval;
	}
	#endregion
	
	#region Getter Methods
	public Enumerators.EnemyTypes GetEnemyType() {
		return enemyType;
	}
	#endregion
}
