/*
 * Holds one sub-wave's enemy groups and timings and relays its static events. subWaveStarted makes
 * EnemyManager spawn the groups; when Wave sees all spawning finished it calls waitNextSubwave,
 * WaveManager waits waitingTimeAtEndSubWave, and subWaveEnded then lets Wave start the next
 * sub-wave.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class SubWave {
	
	public delegate void subWaveEventHandler (SubWave subwave);
	public delegate void subWaveEventHandlerWithWaveId (SubWave subwave, string waveId);
	
	public static event subWaveEventHandlerWithWaveId onSubWaveStart;
	public static event subWaveEventHandler onSubWaveEnd;
	
	public static event subWaveEventHandler onWaitNextSubWave;
	
	public List<EnemyQuantity> enemies;
	
	public float subWaveTime;	
	public float waitingTimeAtEndSubWave;
	
	public static void subWaveStarted(SubWave subwave, string waveId) 	
	{
		if(onSubWaveStart != null) {
			onSubWaveStart(subwave, waveId);
		}
	}
	
	public static void subWaveEnded(SubWave subwave) 	
	{
		if(onSubWaveEnd != null) {
			onSubWaveEnd(subwave);
		}
	}
	
	public static void waitNextSubwave(SubWave subwave)
	{
		if(onWaitNextSubWave != null) {
			onWaitNextSubWave(subwave);
		}
	}
	
	
}
