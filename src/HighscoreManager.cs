/*
 * Keeps the player's saved highscore data alive across scenes. Awake builds the save path under
 * persistentDataPath and loads HighscoreData with BinaryFormatter, falling back to a new record
 * seeded with initialCurrency. The selected difficulty follows the three difficulty-button events
 * and picks the per-difficulty tuning values that LevelScore and ScoreManager read. City
 * experience is stored per level name and turned into a level number through cityLevelCaps.
 * AddCityExperience records level-ups for later query and clearing. Nothing is written to disk
 * until Save is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class HighscoreManager : MonoBehaviour
{
	public HighscoreData highscoreData;
	private string saveGamePath;

	private Enumerators.Difficulty difficulty;

	[SerializeField] private int initialCurrency;

	public float normalLevelModifier;
	public float normalSpawnAmountModifier;

	/// <summary>
	/// Level names whose next experience cap changed in AddCityExperience; held in memory only, not
	/// in the save file. The same name can be added more than once.
	/// </summary>
	private List<string> citiesLeveledUp = new List<string>();
	/// <summary>
	/// Experience per city id captured by CreateExperienceSnapShot, kept in memory only so a caller
	/// can compare earlier and current experience.
	/// </summary>
	private Dictionary<int, int> experienceSnapShots = new Dictionary<int, int> ();
	/// <summary>
	/// Experience thresholds read in order; GetCityExperienceLevel stops at the first cap not yet
	/// reached.
	/// </summary>
	[SerializeField] private List<int> cityLevelCaps = new List<int>(); 

	//Score Caluations goes here:
	public int lv1TowerPoints = 10;
	public int lv2TowerPoints = 30;
	public int lv3TowerPoints = 90;
	public int lv4TowerPoints = 270;
	public int lv5TowerPoints = 810;
	public int lv6TowerPoints = 2430;
	public float remainingLivesScoreMultiplier = 10;
	public float wavesScoreMultiplier = 10;
	public float towersScoreMultiplier = 0.2f;
	public float experienceScoreMultiplier = 0.1f;
	public float currencyScoreMultiplier = 0.01f;
	public float casualScoreMultiplier = 1;
	public float normalScoreMultiplier = 1.5f;
	public float hardcoreScoreMultiplier = 2;

	//Pre define score for remaining life for each difficulty
	public int casualLevelLife = 20;
	public int casualLevelGold = 20;
	public float casualSellBackPercentage = 0.5f;
	public float casualLevelModifier = -0.4f;
	public float casualSpawnAmountModifier = -0.1f;

	public int normalLevelLife = 20;
	public int normalLevelGold = 20;
	public float normalSellBackPercentage = 0.3f;

	public int hardcoreLevelLife = 20;
	public int hardcoreLevelGold = 20;
	public float hardcoreSellBackPercentage = 0.1f;
	public float hardcoreLevelModifier = 0.4f;
	public float hardcoreSpawnAmountModifier = 0.1f;

	void Awake() {
		saveGamePath = Application.persistentDataPath + "/SavedGame.game";
		difficulty = Enumerators.Difficulty.NORMAL;
		DontDestroyOnLoad (this);

		// Any failure opening or deserializing the save, including a missing file on first launch,
		// yields a new record; initialCurrency is granted only in that case.
		if (!Load ()) {
			highscoreData = new HighscoreData();
			highscoreData.AddCurrency(initialCurrency);
		}
	}

	void Start()
	{
		CasualButton.onSelectedCasual += selectedCasual;
		NormalButton.onSelectedNormal += selectedNormal;
		HardButton.onSelectedHard += selectedHard;
	}

	void OnDestroy()
	{
		CasualButton.onSelectedCasual -= selectedCasual;
		NormalButton.onSelectedNormal -= selectedNormal;
		HardButton.onSelectedHard -= selectedHard;
	}

	private void selectedHard()
	{
		// The Hard button maps to EXTREME and Casual to ROOKIE; the lookups below pair these with
		// the hardcore and casual fields.
		this.difficulty = Enumerators.Difficulty.EXTREME;
	}
	
	private void selectedNormal()
	{
		this.difficulty = Enumerators.Difficulty.NORMAL;
	}
	
	private void selectedCasual()
	{
		this.difficulty = Enumerators.Difficulty.ROOKIE;
	}
	
	public void UpdateLevelScore(string levelId, LevelScore levelScore)
	{
		highscoreData.UpdateLevelScore(levelId, levelScore);
	}

	public Dictionary<string, LevelScore> GetHighscoreDict()
	{
		return this.highscoreData.GetHighscoreDict();
	}

	public void Save () {
		// FileMode.Create replaces any existing save file in full.
		Stream stream = File.Open(saveGamePath, FileMode.Create);
		BinaryFormatter binary = new BinaryFormatter ();
		binary.Binder =  new VersionDeserializationBinder();

		Debug.Log ("Writing Information");
		binary.Serialize (stream, highscoreData);
		stream.Close ();
	}

	public bool Load() {
		try
		{
			using (Stream stream = File.Open(saveGamePath, FileMode.Open))
			{
				BinaryFormatter binary = new BinaryFormatter();
				binary.Binder =  new VersionDeserializationBinder();
				highscoreData = (HighscoreData)binary.Deserialize(stream);
			}
			return true;
		}
		catch
		{
			Debug.Log ("failed to load highscores");
			return false;
		}
	}

	private string CityIdToLevelName(int cityID)
	{
		// City ids are zero-based: city 0 maps to the level name "Level 1".
		return "Level " + (cityID + 1).ToString();
	}

	public LevelScore GetLevelScoreByLevelName(string levelName)
	{
		// Returns null when no score has been stored for that level name.
		return highscoreData.GetHighscoreDict().ContainsKey (levelName) ? highscoreData.GetHighscoreDict()[levelName] : null;
	}

	public LevelScore GetLevelScoreByCityId(int cityID)
	{
		return GetLevelScoreByLevelName (CityIdToLevelName (cityID));
	}

	public int GetCityExperienceByLevelName(string levelName)
	{
		return this.highscoreData.GetCityExperience (levelName);
	}

	public int GetCityExperienceByCityId(int cityID)
	{
		return this.highscoreData.GetCityExperience (CityIdToLevelName (cityID));
	}

	public void AddCityExperience(string levelName, int additionalExperience)
	{
		// Compares the next cap before and after adding. With caps {100, 250} and experience going
		// from 90 to 120, the cap moves from 100 to 250, so the level is recorded.
		int levelCapBefore = GetNextCityExperienceLevelCap (levelName);
		this.highscoreData.AddCityExperience (levelName, additionalExperience);
		int levelCapAfter = GetNextCityExperienceLevelCap (levelName);
		if (levelCapBefore != levelCapAfter) {
						citiesLeveledUp.Add (levelName);
				}
	}

	public int GetCityExperienceLevel(string levelName)
	{
		int currentExperience = GetCityExperienceByLevelName (levelName);
		int i;
		// Counts the caps reached: with caps {100, 250}, 99 gives 0, 100 gives 1, and 300 runs
		// past the end so i equals Count, 2.
		for (i = 0; i < cityLevelCaps.Count; i++) {
			if(currentExperience < cityLevelCaps[i])
			{
				break;
			}
		}

		return i;
	}

	public int GetCityExperienceLevelByCityId(int cityID)
	{
		return GetCityExperienceLevel (CityIdToLevelName (cityID));
	}

	public int GetNextCityExperienceLevelCap(string levelName)
	{
		// At the top level no further cap exists and 0 is returned; AddCityExperience counts
		// reaching it as a change too.
		if (GetCityExperienceLevel (levelName) >= cityLevelCaps.Count) {
				return 0;
		}

		return cityLevelCaps [GetCityExperienceLevel (levelName)];
	}

	public int GetNumberOfCityExperienceLevels()
	{
		// Levels run from 0 to cityLevelCaps.Count, so there is one more level than caps.
		return this.cityLevelCaps.Count + 1; 
	}

	public int GetNextCityExperienceLevelCapByCityId(int cityID)
	{
		return GetNextCityExperienceLevelCap (CityIdToLevelName (cityID));
	}

	public bool HasCityLeveledUp(int cityID)
	{
		return citiesLeveledUp.Contains (CityIdToLevelName (cityID));
	}

	public void ClearCityLeveledUp(int cityID)
	{
		if (citiesLeveledUp.Contains (CityIdToLevelName (cityID))) {
						// List.Remove drops only one entry, so a name recorded twice needs two
						// calls to clear.
						citiesLeveledUp.Remove (CityIdToLevelName (cityID));
				}
	}

	public Enumerators.Difficulty GetDifficulty()
	{
		return this.difficulty;
	}

	public float GetSpawnAmountModifier()
	{
		switch(GetDifficulty())
		{
		case Enumerators.Difficulty.ROOKIE:
			return this.casualSpawnAmountModifier;
		case Enumerators.Difficulty.NORMAL:
			return this.normalSpawnAmountModifier;
		case Enumerators.Difficulty.EXTREME:
			return this.hardcoreSpawnAmountModifier;
		default:
			// Reached only for a difficulty value other than the three handled.
			return -1.0f;
		}
	}

	public float GetLevelModifier()
	{
		switch(GetDifficulty())
		{
		case Enumerators.Difficulty.ROOKIE:
			return this.casualLevelModifier;
		case Enumerators.Difficulty.NORMAL:
			return this.normalLevelModifier;
		case Enumerators.Difficulty.EXTREME:
			return this.hardcoreLevelModifier;
		default:
			return -1.0f;
		}
	}

	public float GetSellBackPercentage()
	{
		switch(GetDifficulty())
		{
			case Enumerators.Difficulty.ROOKIE:
			return this.casualSellBackPercentage;
		case Enumerators.Difficulty.NORMAL:
			return this.normalSellBackPercentage;
		case Enumerators.Difficulty.EXTREME:
			return this.hardcoreSellBackPercentage;
		default:
			return -1.0f;
		}
	}

	public void SetDifficulty(Enumerators.Difficulty difficulty)
	{
		this.difficulty = difficulty;
	}

	public void CreateExperienceSnapShot(int cityID)
	{
		// Taking a snapshot again for the same city overwrites the earlier value.
		if (!experienceSnapShots.ContainsKey (cityID)) {
			this.experienceSnapShots.Add (cityID, GetCityExperienceByCityId (cityID));
		} else {
			experienceSnapShots[cityID] = GetCityExperienceByCityId (cityID);
		}
	}

	/// <summary>
	/// null means no snapshot was taken for this city since this manager was created.
	/// </summary>
	public int? GetExperienceSnapShot(int cityID)
	{
		if (experienceSnapShots.ContainsKey (cityID)) {
			return this.experienceSnapShots [cityID];
		} else {
			return null;
		}
	}

	public int GetCurrency()
	{
		return this.highscoreData.GetCurrency ();
	}

}
