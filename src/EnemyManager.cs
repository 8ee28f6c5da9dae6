/*
 * Spawns enemy units for each sub-wave and recycles them through two pools. When a SubWave starts,
 * spawnAllUnits runs one coroutine per enemy group, and each raises start and completion events
 * that Wave counts to know when spawning is over. A unit is taken from the inactive pool by type,
 * or instantiated from the matching prefab, then placed on a grid start cell and moved to the
 * active pool. When an enemy dies or reaches the goal, poolEnemy moves it back to the inactive
 * pool and raises onUnitDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

    public delegate void enemyEventHandler(GameObject unit);
	public delegate void unitsSpawningEventHandler(EnemyQuantity enemyQuantity);
	
	public static event enemyEventHandler onUnitSpawn;
	public static event enemyEventHandler onUnitDestroy;
	
	public static event unitsSpawningEventHandler onStartSpawningUnits;
	public static event unitsSpawningEventHandler onCompleteSpawningUnits;
	
	public GameObject fighterPrefab;
	public GameObject tankPrefab;
	public GameObject sprinterPrefab;
	public GameObject flierPrefab;
	public GameObject fighterSprinterPrefab;
	public GameObject sprinterTankPrefab;
	public GameObject fighterTankPrefab;
	public GameObject bossPrefab;
	
	/// <summary>
	/// Disabled enemies waiting for reuse; getFromPool takes the first one of the requested type,
	/// and poolEnemy puts units back.
	/// </summary>
	private List<GameObject> deactivePool = new List<GameObject>();
	/// <summary>
	/// Enemies currently in play; poolEnemy removes each one when it dies or reaches the goal.
	/// </summary>
	private List<GameObject> activePool = new List<GameObject>();
	private Transform deactivePoolObj;
	private Transform activePoolObj;
	
	private List<Cell> startCells;
	
	private ScoreManager scoreManager;
	

	public void newUnitSpawned(GameObject unit)
	{	
		if(onUnitSpawn != null) {
			onUnitSpawn(unit);
		}		
	}
	
	public void unitDead(GameObject unit)
	{
		if(onUnitDestroy != null) {
			onUnitDestroy(unit);
		}
	}
	
	public static void spawningUnitsStarted(EnemyQuantity enemyQuantity)
	{
		if(onStartSpawningUnits != null) {
			onStartSpawningUnits(enemyQuantity);
		}
	}
	
	public static void spawningUnitesCompleted(EnemyQuantity enemyQuantity)
	{
		if(onCompleteSpawningUnits != null) {
			onCompleteSpawningUnits(enemyQuantity);
		}
	}
	
	private void spawnAllUnits(SubWave subwave, string waveId)
	{		
		for(int i = 0; i < subwave.enemies.Count; ++i) {			
			// Each enemy group gets its own coroutine, so all groups of a sub-wave spawn in
			// parallel over the same time span.
			StartCoroutine(spawnAllUnitsCoroutine(subwave.enemies[i], subwave.subWaveTime, waveId));
		}
	}
	
	private IEnumerator spawnAllUnitsCoroutine(EnemyQuantity enemyQuantity, float waveTime, string waveId)
	{		
		// Spawns are spaced evenly across the sub-wave: with subWaveTime 10 and quantity 5, an
		// enemy appears every 2 seconds, and the completion event fires after the fifth 2-second
		// wait, 10 seconds in.
		float waitForNextEnemy = waveTime / enemyQuantity.quantity;
		
		// Raised before the first spawn so Wave can count this coroutine as running; the
		// completion event below lets it count down again.
		spawningUnitsStarted(enemyQuantity);
		
		for(int j = 0; j < enemyQuantity.quantity; ++j) {
			spawnUnit(enemyQuantity.unitType, enemyQuantity.GetStartCellIndex(), enemyQuantity.level, waveId);
			yield return new WaitForSeconds(waitForNextEnemy);
		}				
		
		spawningUnitesCompleted(enemyQuantity);
	}
	
	private void spawnUnit(Enumerators.EnemyTypes unitType, int startCellIndex, int level, string waveId)
	{
		GameObject spawnedUnit = getRequestedUnit(unitType);
		
		Enemy enemy = spawnedUnit.GetComponent<Enemy>();
		// A pooled unit is reused, so level and wave id are set on every spawn; Wave compares this
		// wave id with its own name when counting its enemies down.
		enemy.initEnemy(level);
		enemy.waveId = waveId;

		
		// startCellIndex must be a valid index into the grid start cells fetched in Start.
		spawnedUnit.transform.position = startCells[startCellIndex].gameObject.transform.position;
		activePool.Add(spawnedUnit);
		spawnedUnit.transform.parent = activePoolObj;
		enemy.enabled();
				
		// Raised last, so listeners receive a unit that is already positioned, parented and
		// enabled.
		newUnitSpawned(spawnedUnit);
	}
	
	private GameObject getRequestedUnit(Enumerators.EnemyTypes unitType)
	{
		GameObject enemy = getFromPool(unitType);
		
		// A new copy of the prefab for this type is made only when no pooled unit of that type is
		// free.
		if(!enemy) {			
			if(unitType == Enumerators.EnemyTypes.FIGHTER) {
				enemy = (GameObject) Instantiate(fighterPrefab);
			} else if(unitType == Enumerators.EnemyTypes.TANK) {
                enemy = (GameObject) Instantiate(tankPrefab);
            } else if (unitType == Enumerators.EnemyTypes.SPRINTER) {
                enemy = (GameObject) Instantiate(sprinterPrefab);
            } else if (unitType == Enumerators.EnemyTypes.FLIER) {
                enemy = (GameObject) Instantiate(flierPrefab);
            } else if (unitType == Enumerators.EnemyTypes.FIGHTER_SPRINTER) {
                enemy = (GameObject) Instantiate(fighterSprinterPrefab);
            } else if (unitType == Enumerators.EnemyTypes.SPRINTER_TANK) {
                enemy = (GameObject) Instantiate(sprinterTankPrefab);
            } else if (unitType == Enumerators.EnemyTypes.FIGHTER_TANK) {
                enemy = (GameObject) Instantiate(fighterTankPrefab);
            } else if (unitType == Enumerators.EnemyTypes.BOSS) {
                enemy = (GameObject) Instantiate(bossPrefab);
			}
		}		
		
		return enemy;
	}
	
	private GameObject getFromPool(Enumerators.EnemyTypes unitName)
	{
		for(int i = 0; i < deactivePool.Count; ++i) {

			// Linear scan: the first inactive enemy of the requested type is removed from the pool
			// and reparented under the active pool object.
			Enemy enemy = deactivePool[i].GetComponent<Enemy>();
			
			if(enemy.GetEnemyType() == unitName) {
				GameObject pooledObject = deactivePool[i];
				deactivePool.RemoveAt(i);
				pooledObject.transform.parent = activePoolObj;
				return pooledObject;
			}
		}
		
		return null;
	}
	
	private void poolEnemy(Enemy enemy)
	{
		// Handles both death and reaching the goal, so either way the unit is parked, disabled and
		// given full HP again before onUnitDestroy is raised.
		activePool.Remove(enemy.gameObject);
		deactivePool.Add(enemy.gameObject);
		enemy.transform.parent = deactivePoolObj;
		enemy.disable();
		enemy.ResetHP();
		unitDead(enemy.gameObject);
	}

	// Use this for initialization
	void Start () {
		// The pool parents are child objects named activePool and deactivePool under this manager.
		activePoolObj = transform.FindChild("activePool").transform;
		deactivePoolObj = transform.FindChild("deactivePool").transform;
		
		scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		
		startCells = GameObject.FindGameObjectWithTag("Grid").GetComponent<Grid>().GetStartCells();
		
		// These events are static, so removeEvents detaches the handlers on level reset or return
		// to map; otherwise they would stay registered on this manager after it is gone.
		Enemy.onEnemyDead += poolEnemy;
		Enemy.onEnemyReachedGoal += poolEnemy;
		
		SubWave.onSubWaveStart += spawnAllUnits;
		
		ScoreManager.onResetLevel += removeEvents;
        ScoreManager.onReturnToMap += removeEvents;
		
	}
	
	
	public void removeEvents (){
		
		Enemy.onEnemyDead -= poolEnemy;
		Enemy.onEnemyReachedGoal -= poolEnemy;
		
		SubWave.onSubWaveStart -= spawnAllUnits;	
		
		ScoreManager.onResetLevel -= removeEvents;
        ScoreManager.onReturnToMap -= removeEvents;

       Debug.Log("Remove all Events from EnemyManager");
	}
	
	/// <summary>
	/// Returns the list itself, so callers see later spawns and removals.
	/// </summary>
	public List<GameObject> getActivePool()
	{
		return activePool;			
	}
}
