/*
 * Tracks one play of a level: lives, gold, completed waves and the upgrade level of each placed
 * tower, and turns them into a score. Every constructor finds the HighscoreManager by tag, and its
 * public fields supply starting lives and gold for the difficulty and all score weights. One must
 * therefore exist when a LevelScore is created or loaded. The static onGameOver and
 * onGameCompleted events announce the end of a level. Custom serialization lets HighscoreManager
 * save a best score per level; wave bounties, lives lost and the manager reference are not
 * written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;

[Serializable] public class LevelScore : ISerializable
{
	public delegate void handleLevelEvents();
	public static event handleLevelEvents onGameOver;
	public static event handleLevelEvents onGameCompleted;

	private int gold;
	private int life;
	int lifesLostCount;
	ScoreManager scoreManager;
	private List<Enumerators.UpgradeLevels> towerLevels = new List<Enumerators.UpgradeLevels> ();
	private int waveCompletedCount;
	private Enumerators.Difficulty difficulty;
	private Enumerators.UpgradeLevels highestTower;
	private int bossCount;
	private HighscoreManager _highscoreManager;

	private int wavesGold;
	private int wavesExperience;

	/// <summary>
	/// difficulty must be assigned before GetLevelLife and GetLevelGold, which read it through
	/// GetDifficulty.
	/// </summary>
	public LevelScore (Enumerators.Difficulty difficulty){
		_highscoreManager =  GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager> ();
		waveCompletedCount = 0;
		this.difficulty = difficulty;
		this.life = GetLevelLife();
		this.gold = GetLevelGold();
		this.highestTower = Enumerators.UpgradeLevels.LEVEL_ONE;
		this.bossCount = 0;
	}

	/// <summary>
	/// The tower list is copied into a new list, so later tower changes on the source leave this
	/// copy alone; wave bounties and the lives-lost count start at zero.
	/// </summary>
	public LevelScore(LevelScore levelScore)
	{
		waveCompletedCount = levelScore.waveCompletedCount;
		life = levelScore.life;
		gold = levelScore.gold;
		difficulty = levelScore.difficulty;
		towerLevels = new List<Enumerators.UpgradeLevels> (levelScore.towerLevels);
		highestTower = levelScore.highestTower;
		bossCount = levelScore.bossCount;
		_highscoreManager = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager> ();
	}

	/// <summary>
	/// Called by BinaryFormatter on load; each key must match one written in GetObjectData.
	/// </summary>
	public LevelScore(SerializationInfo info, StreamingContext ctxt)
	{
		waveCompletedCount = (int) info.GetValue("waveCompletedCount",typeof(int));
		life = (int) info.GetValue("life",typeof(int));
		gold = (int) info.GetValue("gold",typeof(int));
		difficulty =  (Enumerators.Difficulty) info.GetValue("difficulty",typeof(Enumerators.Difficulty));
		towerLevels = (List<Enumerators.UpgradeLevels>) info.GetValue("towerLevels",typeof(List<Enumerators.UpgradeLevels>));
		highestTower =  (Enumerators.UpgradeLevels) info.GetValue("highestTower",typeof(Enumerators.UpgradeLevels));
		bossCount = (int) info.GetValue("bossCount",typeof(int));
		_highscoreManager = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager> ();

	}

	public static void gameOver()
	{
		if (onGameOver != null) 
		{
			onGameOver();
		}
	}
	
	public static void gameCompleted()
	{
		if (onGameCompleted != null) 
		{
			onGameCompleted();
		}
	}

	public void IncrementWaveCount()
	{
		this.waveCompletedCount++;
	}

	public void newTowerPlaced(Tower tower)
	{
		this.towerLevels.Add(tower.GetTowerLevel());
	}

	public void towerRemoved(Tower tower)
	{
		// Removes the first entry with the same upgrade level, not a specific tower's entry; the
		// score depends only on how many entries each level has.
		this.towerLevels.Remove(tower.GetTowerLevel());
	}

	public void DecrementLife(int amount = 1)
	{
		if (this.life < 1) return; // no lives left to lose: the game is already over
		this.lifesLostCount++;
		if (GA_Enable.GAEnable) 
		{
			scoreManager = GameObject.FindGameObjectWithTag ("ScoreManager").GetComponent<ScoreManager> ();
			// When analytics is on, the running count of lives lost is reported under an event
			// named after the current level.
			GA.API.Design.NewEvent ("Lifes Lost on Level " + scoreManager.currentLevel, lifesLostCount);
		}
		this.life -= amount;
		// Life is clamped to 0 and gameOver fires once. With life 2 and amount 3, life becomes -1,
		// is set to 0, and later calls return at the first check.
		if (this.life < 1)
		{
			this.life = 0;
			gameOver();

		}
	}

	public void assignWaveBounty(Wave wave)
	{
		wavesGold += wave.gold;
		wavesExperience += wave.experience;
	}

	public int GetWaveCount()
	{
		return this.waveCompletedCount;
	}

	public int GetLife()
	{
		return this.life;
	}

	public int GetGold()
	{
		return this.gold;
	}

	public void AddGold(int goldAmount)
	{
		this.gold += goldAmount;
	}

	public Enumerators.Difficulty GetDifficulty()
	{
		return this.difficulty;
	}
	
	public void SetDifficulty(Enumerators.Difficulty difficulty)
	{
		this.difficulty = difficulty;
	}

	public float difficiltyMultiplier()
	{
		switch(difficulty)
		{
			case Enumerators.Difficulty.ROOKIE:
			return _highscoreManager.casualScoreMultiplier;
		case Enumerators.Difficulty.NORMAL:
			return _highscoreManager.normalScoreMultiplier;
		case Enumerators.Difficulty.EXTREME:
			return _highscoreManager.hardcoreScoreMultiplier;
		default:
			return -1.0f;
		}
	}

	public int GetTotalGold()
	{
		// Gold and experience are fractions of the total score, truncated: with
		// currencyScoreMultiplier 0.01 a score of 450 gives 4 gold.
		return (int) (GetTotalScore () * _highscoreManager.currencyScoreMultiplier);
	}
	
	public int GetTotalExperience()
	{
		return (int) (GetTotalScore () * _highscoreManager.experienceScoreMultiplier);
	}
	
	public int GetTotalScore()
	{
		// With the default weights: 5 waves give 50, 10 lives give 100, and towers at levels one
		// and three give (10 + 90) × 0.2 = 20, a total of 170.
		int waveCountScore = (int) (this.waveCompletedCount * _highscoreManager.wavesScoreMultiplier);
		int lifeCountScore = (int) (this.life * _highscoreManager.remainingLivesScoreMultiplier);
		int towerLevelScore = 0;
		for (int i = 0; i < this.towerLevels.Count; i++) 
		{
			// Upgrade levels outside LEVEL_ONE to LEVEL_SIX add nothing.
			switch(towerLevels[i])
			{
			case Enumerators.UpgradeLevels.LEVEL_ONE:
				towerLevelScore += _highscoreManager.lv1TowerPoints;
				break;
			case Enumerators.UpgradeLevels.LEVEL_TWO:
				towerLevelScore += _highscoreManager.lv2TowerPoints;
				break;
			case Enumerators.UpgradeLevels.LEVEL_THREE:
				towerLevelScore += _highscoreManager.lv3TowerPoints;
				break;
			case Enumerators.UpgradeLevels.LEVEL_FOUR:
				towerLevelScore += _highscoreManager.lv4TowerPoints;
				break;
			case Enumerators.UpgradeLevels.LEVEL_FIVE:
				towerLevelScore += _highscoreManager.lv5TowerPoints;
				break;
			case Enumerators.UpgradeLevels.LEVEL_SIX:
				towerLevelScore += _highscoreManager.lv6TowerPoints;
				break;
			}
		}

		// Each tower level has different value. The "towerLevelScore" determines this value.
		int towerCountPoints = (int) (towerLevelScore * _highscoreManager.towersScoreMultiplier); 

		return waveCountScore + lifeCountScore + towerCountPoints;
	}

	public int getTowerCount()
	{
		return this.towerLevels.Count;
	}

	public string HighscoreAsString()
	{
		return "stats:\n\n" + "\tDifficulty: " + GetDifficulty().ToString() +
			"\n\tRemaining life: " + GetLife().ToString() +
				"\n\tRemaining gold: " + GetGold().ToString() +
					"\n\tTotal score: " + this.GetTotalScore().ToString() ;
	}

	public int GetLevelGold()
	{
		switch(GetDifficulty())
		{
		case Enumerators.Difficulty.ROOKIE:
			return this._highscoreManager.casualLevelGold;
		case Enumerators.Difficulty.NORMAL:
			return this._highscoreManager.normalLevelGold;
		case Enumerators.Difficulty.EXTREME:
			return this._highscoreManager.hardcoreLevelGold;
		default:
			// Returned only for a difficulty other than the three handled.
			return -1;
		}
	}
	public int GetLevelLife()
	{
		switch(GetDifficulty())
		{
		case Enumerators.Difficulty.ROOKIE:
			return this._highscoreManager.casualLevelLife;
		case Enumerators.Difficulty.NORMAL:
			return this._highscoreManager.normalLevelLife;
		case Enumerators.Difficulty.EXTREME:
			return this._highscoreManager.hardcoreLevelLife;
		default:
			return -1;
		}
	}

	public void GetObjectData(SerializationInfo info,StreamingContext context)
	{
		info.AddValue("waveCompletedCount", waveCompletedCount);
		info.AddValue("life", life);
		info.AddValue("gold", gold);
		info.AddValue("difficulty", difficulty);
		// The tower list is written as a whole; the key set here must stay in step with the
		// deserialization constructor.
		info.AddValue("towerLevels", towerLevels);
		info.AddValue("highestTower", highestTower);
		info.AddValue("bossCount", bossCount);
	}
}
