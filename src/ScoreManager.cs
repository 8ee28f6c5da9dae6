/*
 * Owns the LevelScore for the loaded scene and updates it from game events. Enemies reaching the
 * goal cost a life and flash the red screen, bounties and sales add gold, and purchases subtract
 * the tower cost. Finished waves and placed or removed towers also feed the score. Start finds the
 * HighscoreManager, WaveManager and MetaCurrencyManager by tag, so they must exist by then. On
 * completion the score replaces the stored highscore only when higher. On completion or game over
 * the level's experience is added and the save file written.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    public delegate void levelChangeStateHandler();
    public static event levelChangeStateHandler onReturnToMap;
    public static event levelChangeStateHandler onResetLevel;
    private LevelScore levelScore;
	//This is a string so it properly behave as a HashMap. Level Name must be unique.
    public string currentLevel;
    private HighscoreManager highscoreManager;
    private MetaCurrencyManager metaCurrencyManager;
    private WaveManager waveManager;

    GameObject screenFlash; //the red screen when health is decreased

    GUIStyle style = new GUIStyle();

    public static void returnToMapEvent() {
        if (onReturnToMap != null)
        {
            onReturnToMap();
        }
    }

    public static void resetLevelEvent() {
        if (onResetLevel != null) {
            onResetLevel();
        }
    }

    void Start() {

        screenFlash = GameObject.FindGameObjectWithTag("ScreenFlash");

        if (screenFlash == null)
            Debug.LogError("No red screen for you!!");
        else
            screenFlash.SetActive(false);

        highscoreManager = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>();
        waveManager = GameObject.FindGameObjectWithTag("WaveManager").GetComponent<WaveManager>();
        metaCurrencyManager = GameObject.FindGameObjectWithTag("MetaCurrencyManager").GetComponent<MetaCurrencyManager>();

        // The scene name is the key for highscores and city experience; lookups by city id only
        // find it when the scene is named like "Level 1".
        currentLevel = Application.loadedLevelName;
        levelScore = new LevelScore(this.GetDifficulty());
        Enemy.onEnemyReachedGoal += DecrementLife;
        Enemy.onDeadBounty += AddGoldBounty;
        TowerMerge.onTowerBought += OnTowerBought;
        TowerMerge.onTowerSold += OnTowerSold;
        Wave.onAllEnemyKilledInWave += IncrementWaveCount;
        TowerMerge.OnTowerPlaced += newTowerPlaced;
        TowerMerge.OnTowerRemoved += towerRemoved;
        style.fontSize = 20;
        style.normal.textColor = Color.white;

        WaveManager.onUnsubscribeWaveManager += ResetLevel;
        WaveManager.onLevelCompleted += OnGameCompleted;
        LevelScore.onGameOver += OnGameOver;

    }

    private void OnGameCompleted()
    {
        // Only a strictly higher total replaces the stored record; a tie keeps the old one, and a
        // level without a record counts as 0.
        if (levelScore.GetTotalScore() > GetCurrentHighcore()) {
			highscoreManager.UpdateLevelScore (currentLevel, levelScore);
		}

        highscoreManager.AddCityExperience(currentLevel, levelScore.GetTotalExperience());
        highscoreManager.Save();
    }

    private void OnGameOver()
    {
        screenFlash.SetActive(false); 
        highscoreManager.AddCityExperience(currentLevel, levelScore.GetTotalExperience());
        highscoreManager.Save();
    }

    private void resetEvents()
    {
        Enemy.onEnemyReachedGoal -= DecrementLife;
        Enemy.onDeadBounty -= AddGoldBounty;
        TowerMerge.onTowerBought -= OnTowerBought;
        TowerMerge.onTowerSold -= OnTowerSold;
        Wave.onAllEnemyKilledInWave -= IncrementWaveCount;
        TowerMerge.OnTowerPlaced -= newTowerPlaced; 
        TowerMerge.OnTowerRemoved -= towerRemoved;

        WaveManager.onUnsubscribeWaveManager -= ResetLevel;
    }

    private void IncrementWaveCount(Wave wave)
    {
        this.levelScore.IncrementWaveCount();
    }

    private void passWaveBounty(Wave wave)
    {
        levelScore.assignWaveBounty(wave);
    }

    private void DecrementLife(Enemy enemy)
    {
        // StartCoroutine runs FlashScreen up to its first yield at once, so the red screen is
        // already shown when the life loss below may trigger OnGameOver, which hides it.
        StartCoroutine(FlashScreen());
        this.levelScore.DecrementLife();
    }

    IEnumerator FlashScreen()
    {
        screenFlash.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        screenFlash.SetActive(false);
    }

    private void newTowerPlaced(Tower tower)
    {
        this.levelScore.newTowerPlaced(tower);
    }

    private void towerRemoved(Tower tower)
    {
        this.levelScore.towerRemoved(tower);
    }

    private void AddGoldBounty(int bounty)
    {
        this.levelScore.AddGold(bounty);
    }

    private void OnTowerBought(Tower tower)
    {
        this.levelScore.AddGold(-tower.GetCost());
    }

    private void OnTowerSold(Tower tower)
    {
        // Refund is the cost times the difficulty's sell-back share, rounded: an 83-gold tower on
        // NORMAL (0.3) gives 24.9, so 25.
        this.levelScore.AddGold(Mathf.RoundToInt(tower.GetCost() * GetSellBackPercentage()));

    }

    public LevelScore GetLevelScore()
    {
        return this.levelScore;
    }

    public int GetWaveCount()
    {
        return this.levelScore.GetWaveCount();
    }

    public int GetCurrentHighcore()
    {
        // null when the level has no stored record yet, which counts as 0.
        LevelScore levelScore = this.highscoreManager.GetLevelScoreByLevelName(this.currentLevel);
        if (levelScore != null)
        {
            return levelScore.GetTotalScore();
        }
        else
        {
            return 0;
        }
    }

    public Enumerators.Difficulty GetDifficulty()
    {
        return this.highscoreManager.GetDifficulty();
    }
    
    public void SetDifficulty(Enumerators.Difficulty difficulty)
    {
        // Changes only the current LevelScore, not the HighscoreManager difficulty that new scores
        // and the tuning getters read.
        this.levelScore.SetDifficulty(difficulty);
    }

	//same as HighscoreManager
    public float GetSellBackPercentage()
    {
        return this.highscoreManager.GetSellBackPercentage();
    }
	
	//same as HighscoreManager
	public float GetSpawnAmountModifier()
	{
		return this.highscoreManager.GetSpawnAmountModifier ();
	}
	
	//same as HighscoreManager
	public float GetLevelModifier()
	{
		return this.highscoreManager.GetLevelModifier ();
	}

    /// <summary>
    /// Replaces the score with a fresh one at the current difficulty, discarding lives, gold, waves
    /// and towers; it runs when WaveManager raises onUnsubscribeWaveManager.
    /// </summary>
    public void ResetLevel() {
        Enemy.onEnemyReachedGoal -= DecrementLife;
        this.levelScore = new LevelScore(this.GetDifficulty());
    }

    /// <summary>
    /// Unsubscribes from each static event Start joined; a static event would otherwise keep
    /// referencing this component and call into it after it is disabled.
    /// </summary>
    void OnDisable()
    {
        Enemy.onEnemyReachedGoal -= DecrementLife;
        Enemy.onDeadBounty -= AddGoldBounty;
        TowerMerge.onTowerBought -= OnTowerBought;
        TowerMerge.onTowerSold -= OnTowerSold;
        Wave.onAllEnemyKilledInWave -= IncrementWaveCount;
        TowerMerge.OnTowerPlaced -= newTowerPlaced;
        TowerMerge.OnTowerRemoved -= towerRemoved;
        WaveManager.onUnsubscribeWaveManager -= ResetLevel;
        WaveManager.onLevelCompleted -= OnGameCompleted;
        LevelScore.onGameOver -= OnGameOver;
    }
}
