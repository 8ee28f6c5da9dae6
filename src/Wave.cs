using UnityEngine;
using System.Collections.Generic;

public class Wave : MonoBehaviour {
	
	public delegate void waveEventHandler (Wave wave);
	
	public static event waveEventHandler onWaveStart;
	public static event waveEventHandler onWaveEnd;
	public static event waveEventHandler onShowSkipButton;
	public static event waveEventHandler onAllEnemyKilledInWave;
	
	public List<SubWave> subWaveSequence;
	
	public int experience;
	public int gold;
	
	public float timeBeforeEndWaveNextBtn;
	public float timeToNextWave;
	public bool notifyImportantWave;
	
	private int index = -1;
	
	private int spawningCoroutinesCount;
	private int enemiesAlive;	
	
	private bool isLastWave;
	
	public static void waveStarted(Wave wave)
	{
		if(onWaveStart != null) {
			onWaveStart(wave);
		}
	}
	
	public static void waveEnded(Wave wave)
	{
		if(onWaveEnd != null) {
			onWaveEnd(wave);
		}
	}
	
	public static void allEnemyKilled(Wave wave)
	{
		if(onAllEnemyKilledInWave != null) {
			onAllEnemyKilledInWave(wave);
		}
	}

	public static void showSkipButton(Wave wave){
		if(onShowSkipButton != null){
			onShowSkipButton(wave);
		}
	}	
	
	public void startWave()
	{	
		waveStarted(this);
		
        spawningCoroutinesCount = 0;
	
		//Reseta a contagem de inimigos na fase 
		enemiesAlive = 0;
		
		//Calcula a quantidade de inimigos na fase
		for(int i = 0; i < subWaveSequence.Count; ++i) {
			for(int j = 0; j < subWaveSequence[i].enemies.Count; ++j) {
				enemiesAlive += subWaveSequence[i].enemies[j].quantity;
			}
		}
		
		//Começa a escutar quando as fases começama a ser spawnadas e quando forem terminadas
		EnemyManager.onStartSpawningUnits += onSubWaveStartSpawning;
		EnemyManager.onCompleteSpawningUnits += onSubWaveCompleteSpawning;
			
		//Começa a escutar quando uma fase pe encerrada 
		SubWave.onSubWaveEnd += onSubWaveEnd;
		
		//Começa a escutar quando um inimigo é removido
		Enemy.onEnemyDead += removeEnemyFromCount;
		Enemy.onEnemyReachedGoal += removeEnemyFromCount;
		
		WaveManager.onUnsubscribeWaveManager += resetEvents;
		
		index = -1;
		nextSubWave();
		
		if(checkIfWaveHadEnemies()){
			allEnemyKilled(this);
			resetEvents();
		}		
	}
	
	private void endWave()
	{
		waveEnded(this);
		
		//Para de escutar quando uma fase começa a ser spawnada e quando ela é encerrada
		EnemyManager.onStartSpawningUnits -= onSubWaveStartSpawning;
		EnemyManager.onCompleteSpawningUnits -= onSubWaveCompleteSpawning;
		
		//Deixa de escutar quando uma fase termina 
		SubWave.onSubWaveEnd -= onSubWaveEnd;
	}
	
	private void nextSubWave()
	{	
		index++;
		
		if(index >= subWaveSequence.Count) {
			endWave();
			return;
		}
	
		SubWave.subWaveStarted(subWaveSequence[index], this.name);
	}
	
	private void onSubWaveStartSpawning(EnemyQuantity enemyQuantity)
	{
		if(subWaveSequence[index].enemies.Contains(enemyQuantity)) {
			spawningCoroutinesCount++;
		}
	}
	
	
	private void onSubWaveCompleteSpawning(EnemyQuantity enemyQuantity)
	{
		if(!subWaveSequence[index].enemies.Contains(enemyQuantity)) {
			return;
		}
		
		spawningCoroutinesCount--;
		
		//Checa se ainda existe corrotinas de instanciamento
		if(spawningCoroutinesCount > 0) {
			return;
		}	
		
		SubWave.waitNextSubwave(subWaveSequence[index]);
	}
	
	private void onSubWaveEnd(SubWave subwave)
	{	
		if(subwave == subWaveSequence[index]) {
			nextSubWave();
		}
	}
	
	private void removeEnemyFromCount (Enemy enemy)
    {
		//Itera a contagem e verifica se todos os inimigos foram derrotados	
		if(enemy && enemy.waveId == this.name) {
        	enemiesAlive--;
		}
		
		if(enemiesAlive <= 0) {
			allEnemyKilled(this);
			
			Enemy.onEnemyDead -= removeEnemyFromCount;
			Enemy.onEnemyReachedGoal -= removeEnemyFromCount;
			WaveManager.onUnsubscribeWaveManager -= resetEvents;
		}
    }
	
	private void resetEvents (){
		
		EnemyManager.onStartSpawningUnits -= onSubWaveStartSpawning;
		EnemyManager.onCompleteSpawningUnits -= onSubWaveCompleteSpawning;

		SubWave.onSubWaveEnd -= onSubWaveEnd;
		
		Enemy.onEnemyDead -= removeEnemyFromCount;
		Enemy.onEnemyReachedGoal -= removeEnemyFromCount;
		
		WaveManager.onUnsubscribeWaveManager -= resetEvents;
	}
	
	private bool checkIfWaveHadEnemies(){
		
		return enemiesAlive <= 0;
	}
	
	public void setAsLastWave(){
		isLastWave = true;
	}
	
	public bool getIsLastWave(){
		return isLastWave;
	}


}
