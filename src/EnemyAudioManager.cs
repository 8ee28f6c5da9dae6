/*
 * Creates one EnemyTypeAudioManager for each value of Enumerators.EnemyTypes at start and
 * configures it from the inspector settings for that type. It then routes spawn, removal and
 * wave-start events to these managers. EnemyManager's spawn and removal events carry a GameObject,
 * and the type of its Enemy component selects the matching manager. A wave start resets every
 * manager's spawn counter. The managers are parented under this object, so they deactivate with
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyAudioManager : MonoBehaviour {
	
	/// <summary>
	/// Filled in Start with one entry per enum value; the event handlers search it with Find by
	/// type.
	/// </summary>
	private List<EnemyTypeAudioManager> enemyTypeAudioManagers;
	
	[SerializeField]
	private EnemyTypeAudioManager enemyTypeAudioManagerPrefab;
	
	#region Audio Clips
	[SerializeField] private List<AudioClip> fighterClips;
	[SerializeField] private List<AudioClip> sprinterClips;
	[SerializeField] private List<AudioClip> tankClips;
	/// <summary>
	/// With no initializer this is 0 unless set in the inspector. At 0, the first tank spawn
	/// already exceeds it, so any tank spawn that finds the source idle plays a clip.
	/// </summary>
	[SerializeField] int tankSpawnThreshold;
	[SerializeField] private List<AudioClip> flierClips;
	[SerializeField] private List<AudioClip> fighterSprinterClips;
	[SerializeField] private List<AudioClip> fighterTankClips;
	[SerializeField] private List<AudioClip> sprinterTankClips;
	[SerializeField] private List<AudioClip> bossClips;
	#endregion
	
	#region Other Variables
	/// <summary>
	/// Every type below gets a volume, a pitch range, a play-interval range in seconds (x minimum,
	/// y maximum) and a spawn threshold; tank's threshold is declared with the clip lists above. A
	/// clip plays once the spawn count exceeds the threshold, so with 4 it plays on the fifth
	/// spawn.
	/// </summary>
	[SerializeField] float fighterVolume = 0.5f;
	[SerializeField] Vector2 fighterPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 fighterPlayInterval = new Vector2(5.0f, 7.0f);
	[SerializeField] int fighterSpawnThreshold = 4;
	
	[SerializeField] float sprinterVolume = 0.5f;
	[SerializeField] Vector2 sprinterPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 sprinterPlayInterval = new Vector2(5.0f, 7.0f);
	[SerializeField] int sprinterSpawnThreshold = 4;
	
	[SerializeField] float tankVolume = 0.5f;
	[SerializeField] Vector2 tankPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 tankPlayInterval = new Vector2(5.0f, 7.0f);
	
	[SerializeField] float flierVolume = 0.5f;
	[SerializeField] Vector2 flierPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 flierPlayInterval = new Vector2(5.0f, 7.0f);
	[SerializeField] int flierSpawnThreshold = 4;
	
	[SerializeField] float fighterSprinterVolume = 0.5f;
	[SerializeField] Vector2 fighterSprinterPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 fighterSprinterPlayInterval = new Vector2(5.0f, 7.0f);
	[SerializeField] int fighterSprinterSpawnThreshold = 4;
	
	[SerializeField] float fighterTankVolume = 0.5f;
	[SerializeField] Vector2 fighterTankPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 fighterTankPlayInterval = new Vector2(5.0f, 7.0f);
	[SerializeField] int fighterTankSpawnThreshold = 4;
	
	[SerializeField] float sprinterTankVolume = 0.5f;
	[SerializeField] Vector2 sprinterTankPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 sprinterTankPlayInterval = new Vector2(5.0f, 7.0f);
	[SerializeField] int sprinterTankSpawnThreshold = 4;
	
	[SerializeField] float bossVolume = 0.5f;
	[SerializeField] Vector2 bossPitchInterval = new Vector2(0.5f, 1.0f);
	[SerializeField] Vector2 bossPlayInterval = new Vector2(5.0f, 7.0f);
	[SerializeField] int bossSpawnThreshold = 4;
	#endregion
	
	// Use this for initialization
	private void Start () {
		// The list is created here, after OnEnable has already subscribed, so the handlers depend
		// on no spawn or removal event arriving before this Start.
		enemyTypeAudioManagers = new List<EnemyTypeAudioManager>();
		
		// Adding an enum value adds a manager automatically, but that manager gets clips and
		// settings only if the switch below has a case for the value.
		foreach (Enumerators.EnemyTypes enemyType in System.Enum.GetValues(typeof(Enumerators.EnemyTypes))) {
			GenerateEnemyTypeAudioManager(enemyType);
		}
	}
	
	private void OnEnable() {
		EnemyManager.onUnitSpawn += OnEnemySpawned;
		EnemyManager.onUnitDestroy += OnEnemyRemoved;
		Wave.onWaveStart += OnWaveStarted;
	}
	
	private void OnDisable() {
		EnemyManager.onUnitSpawn -= OnEnemySpawned;
		EnemyManager.onUnitDestroy -= OnEnemyRemoved;
		Wave.onWaveStart -= OnWaveStarted;
	}
	
	private void OnEnemySpawned(GameObject enemyObject) {
		Enemy enemy = (Enemy) enemyObject.GetComponent(typeof(Enemy));
		// Both the Enemy component and a manager of its type must exist; if GetComponent or Find
		// returned null, this line would throw.
		enemyTypeAudioManagers.Find(etam => etam.GetEnemyType() == enemy.GetEnemyType()).EnemySpawned(enemy);
	}
	
	private void OnEnemyRemoved(GameObject enemyObject) {
		Enemy enemy = (Enemy) enemyObject.GetComponent(typeof(Enemy));
		// Removal must reach the same manager as the spawn, so the enemy leaves that manager's
		// on-screen list used to place its timed sounds.
		enemyTypeAudioManagers.Find(etam => etam.GetEnemyType() == enemy.GetEnemyType()).EnemyRemoved(enemy);
	}
	
	private void OnWaveStarted(Wave wave) {
		foreach (EnemyTypeAudioManager enemyTypeAudioManager in enemyTypeAudioManagers) {
			// Only the spawn counters are reset; enemies already on screen stay tracked.
			enemyTypeAudioManager.ResetEnemiesSpawnedCount();
		}
	}
	
	private void GenerateEnemyTypeAudioManager(Enumerators.EnemyTypes enemyType) {
		// Instantiating an active prefab runs the clone's OnEnable here, before the setters below.
		// That sets its AudioSource reference, which SetVolume needs. It also schedules the first
		// PlayEnemySound with the still-zero play interval, so that call fires at once, and later
		// calls use the interval set below.
		EnemyTypeAudioManager enemyTypeAudioManager = (EnemyTypeAudioManager) Instantiate(enemyTypeAudioManagerPrefab);
		
		// The type is set before the clips so SetAudioClips can name it in its missing-clips
		// warning.
		enemyTypeAudioManager.SetEnemyType(enemyType);
		// Parenting ties the clone to this GameObject: deactivating it deactivates the children,
		// whose OnDisable cancels their sound timers.
		enemyTypeAudioManager.transform.parent = transform;
		
		switch (enemyType) {
			case Enumerators.EnemyTypes.FIGHTER:
				enemyTypeAudioManager.SetAudioClips(fighterClips);
				enemyTypeAudioManager.SetVolume(fighterVolume);
				enemyTypeAudioManager.SetPitchInterval(fighterPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(fighterPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(fighterSpawnThreshold);
				break;
			case Enumerators.EnemyTypes.SPRINTER:
				enemyTypeAudioManager.SetAudioClips(sprinterClips);
				enemyTypeAudioManager.SetVolume(sprinterVolume);
				enemyTypeAudioManager.SetPitchInterval(sprinterPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(sprinterPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(sprinterSpawnThreshold);
				break;
			case Enumerators.EnemyTypes.TANK:
				enemyTypeAudioManager.SetAudioClips(tankClips);
				enemyTypeAudioManager.SetVolume(tankVolume);
				enemyTypeAudioManager.SetPitchInterval(tankPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(tankPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(tankSpawnThreshold);
				break;
			case Enumerators.EnemyTypes.FLIER:
				enemyTypeAudioManager.SetAudioClips(flierClips);
				enemyTypeAudioManager.SetVolume(flierVolume);
				enemyTypeAudioManager.SetPitchInterval(flierPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(flierPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(flierSpawnThreshold);
				break;
			case Enumerators.EnemyTypes.FIGHTER_TANK:
				enemyTypeAudioManager.SetAudioClips(fighterTankClips);
				enemyTypeAudioManager.SetVolume(fighterTankVolume);
				enemyTypeAudioManager.SetPitchInterval(fighterTankPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(fighterTankPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(fighterTankSpawnThreshold);
				break;
			case Enumerators.EnemyTypes.FIGHTER_SPRINTER:
				enemyTypeAudioManager.SetAudioClips(fighterSprinterClips);
				enemyTypeAudioManager.SetVolume(fighterSprinterVolume);
				enemyTypeAudioManager.SetPitchInterval(fighterSprinterPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(fighterSprinterPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(fighterSprinterSpawnThreshold);
				break;
			case Enumerators.EnemyTypes.SPRINTER_TANK:
				enemyTypeAudioManager.SetAudioClips(sprinterTankClips);
				enemyTypeAudioManager.SetVolume(sprinterTankVolume);
				enemyTypeAudioManager.SetPitchInterval(sprinterTankPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(sprinterTankPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(sprinterTankSpawnThreshold);
				break;
			case Enumerators.EnemyTypes.BOSS:
				enemyTypeAudioManager.SetAudioClips(bossClips);
				enemyTypeAudioManager.SetVolume(bossVolume);
				enemyTypeAudioManager.SetPitchInterval(bossPitchInterval);
				enemyTypeAudioManager.SetPlayInterval(bossPlayInterval);
				enemyTypeAudioManager.SetSpawnThreshold(bossSpawnThreshold);
				break;
			// A type without a case keeps the defaults: no clips, zero threshold and zero play
			// interval. It is still added to the list and still receives events.
			default:
				break;
		}
		
		enemyTypeAudioManagers.Add(enemyTypeAudioManager);
	}
}
