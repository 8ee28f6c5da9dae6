/*
 * Runs a level's waves on a timer and reports when the level is done. Start clones the authored
 * waves under this object, scales their enemy counts and levels by the highscore modifiers and
 * marks the last clone. Update starts the next wave when its time passes, offers the skip button
 * near that time, and raises onLevelCompleted once, when the number of waves that had all their
 * enemies killed reaches the number of waves. It also holds each sub-wave's end delay and, on
 * reset or return to map, detaches itself and running waves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour {
	
	public delegate void waveManagerEventHandler ();
	
	public static event waveManagerEventHandler onLevelCompleted;
	public static event waveManagerEventHandler onSkipToNextWave;
	public static event waveManagerEventHandler onUnsubscribeWaveManager;
			
	[SerializeField] 
	private List<Wave> waveSequence;
	
	private List<Wave> _instantiatedWaveSequence;
	
	private float spawningNextTime;
	
	private bool isWaitingNextWave;
	
	private bool isCompleted;
	private bool fastFowarded;
	
	private int index;
	
	private bool showingSkip;	
	
	private int waveFullyCompletedCount;
	
	private ScoreManager scoreManager;
	
	public void levelCompleted()
	{
		if(onLevelCompleted != null){
			onLevelCompleted();
		}
	}
	
	public static void skipToNextWave()
	{
		if(onSkipToNextWave != null) {
			onSkipToNextWave();
		}
	}
	
	/// <summary>
	/// The wave starts on a later frame, since Update needs spawningNextTime strictly below
	/// Time.time, which stays fixed within a frame.
	/// </summary>
	public void NextWave(){
		
		spawningNextTime = Time.time;
	}
	
	// Use this for initialization
	void Start () {
		spawningNextTime = Time.time;
		index = 0;
		
		waveFullyCompletedCount = 0;
		
		Wave.onWaveEnd += endWaveCount;
		onSkipToNextWave += NextWave;
		
		
		SubWave.onWaitNextSubWave += waitForNextSubWave;
		
		Wave.onAllEnemyKilledInWave += countFullyCompletedWaves;
		
		ScoreManager.onResetLevel += resetEvents;
        ScoreManager.onReturnToMap += resetEvents;
		
		cloneWaves();
		applyDifficultyToWaves();
		
		_instantiatedWaveSequence[_instantiatedWaveSequence.Count - 1].setAsLastWave();
	}
	
	private void resetEvents(){
		
		Wave.onWaveEnd -= endWaveCount;
		onSkipToNextWave -= NextWave;
		
		SubWave.onWaitNextSubWave -= waitForNextSubWave;
		
		Wave.onAllEnemyKilledInWave -= countFullyCompletedWaves;
		
		ScoreManager.onResetLevel -= resetEvents;
        ScoreManager.onReturnToMap -= resetEvents;
		
		// Raised after this manager detaches, so each Wave still listening runs its own cleanup.
		if(onUnsubscribeWaveManager != null) {
			onUnsubscribeWaveManager();
		}
		
	}
	
	public void cloneWaves(){
		
		List<Wave> tempWaveSequence = new List<Wave>();
		
		for(int index = 0; index < waveSequence.Count; index++){
			
			var waveClone = (GameObject)Instantiate(waveSequence[index].gameObject);
			tempWaveSequence.Add(waveClone.GetComponent<Wave>());
			waveClone.transform.parent = this.transform;
		}
		
		this._instantiatedWaveSequence = tempWaveSequence;
	}
	
	public void applyDifficultyToWaves(){
	
		HighscoreManager highscoreManager = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>();
		
		for(int waveIndex = 0; _instantiatedWaveSequence.Count > waveIndex; waveIndex++){
			
			for(int subWaveIndex = 0; _instantiatedWaveSequence[waveIndex].subWaveSequence.Count > subWaveIndex; subWaveIndex++){
				
				for(int enemyQuantityIndex = 0; _instantiatedWaveSequence[waveIndex].subWaveSequence[subWaveIndex].enemies.Count > enemyQuantityIndex; enemyQuantityIndex++){				
					
					// Computed from the authored waveSequence, not the clones, so the scaling
					// never compounds: base quantity 10 with modifier 0.3 gives 13, and base level
					// 2 with level modifier 0.5 gives 3.
					_instantiatedWaveSequence[waveIndex].subWaveSequence[subWaveIndex].enemies[enemyQuantityIndex].quantity = 
							Mathf.RoundToInt(waveSequence[waveIndex].subWaveSequence[subWaveIndex].enemies[enemyQuantityIndex].quantity *
							(1+highscoreManager.GetSpawnAmountModifier()));
							
					_instantiatedWaveSequence[waveIndex].subWaveSequence[subWaveIndex].enemies[enemyQuantityIndex].level = 
							Mathf.RoundToInt(waveSequence[waveIndex].subWaveSequence[subWaveIndex].enemies[enemyQuantityIndex].level *
							(1+highscoreManager.GetLevelModifier()));	
					}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(spawningNextTime < Time.time && _instantiatedWaveSequence.Count > index) {
			// The next start is timed from the wave now starting: one with timeToNextWave 30
			// started at 5 s puts the next start just after 35 s unless skipped.
			spawningNextTime = Time.time + _instantiatedWaveSequence[index].timeToNextWave;
			_instantiatedWaveSequence[index].startWave();
			index++;
			
			if(GA_Enable.GAEnable){
				scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
				// index has already advanced, so the first wave is logged as Wave: 1.
				GA.API.Design.NewEvent("Wave: " + index +  " on " + scoreManager.currentLevel);
			}
		}
		
		// index now names the upcoming wave; the skip button is announced once when the remaining
		// time drops to its timeBeforeEndWaveNextBtn, and showingSkip clears whenever that no
		// longer holds.
		if(_instantiatedWaveSequence.Count > index && _instantiatedWaveSequence[index].timeBeforeEndWaveNextBtn >= GetTimeToNextWave()) {
			if(!showingSkip){
				Wave.showSkipButton(_instantiatedWaveSequence[index]);
				showingSkip = true;
			}
		}
		else {
			showingSkip = false;
		}
		
		// Wave raises onAllEnemyKilledInWave at once for a wave with no enemies, so empty waves
		// still count here.
		if(_instantiatedWaveSequence.Count <= waveFullyCompletedCount && !isCompleted) {
			isCompleted = true;
			levelCompleted();
		}
	}
	
	public void waitForNextSubWave(SubWave subwave)
	{
		StartCoroutine(waitForNextSubWaveCoroutine(subwave));
	}
	
	IEnumerator waitForNextSubWaveCoroutine(SubWave subwave)
	{
		isWaitingNextWave = true;
		// Wave advances only when subWaveEnded fires, so this wait is the pause between sub-waves.
		yield return new WaitForSeconds(subwave.waitingTimeAtEndSubWave);
		isWaitingNextWave = false;		
		SubWave.subWaveEnded(subwave);
	}	
	
	private void endWaveCount(Wave wave) {
		fastFowarded = false;		
	}
	
	private void countFullyCompletedWaves(Wave wave) {
		waveFullyCompletedCount++;
	}
	
	public int GetWaveCompleted()
	{
		return waveFullyCompletedCount;
	}
	
	public float GetTimeToNextWave ()
	{
		// Goes negative once the scheduled time passes; after the last wave starts nothing
		// reschedules it.
		return spawningNextTime  - Time.time;
	}
	
	public List<Wave> getWaveSequence(){
		return _instantiatedWaveSequence;
	}
}
