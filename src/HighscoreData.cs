/*
 * Holds per-level scores, per-city experience and a currency total, and serializes itself through
 * ISerializable. GetObjectData writes the three fields under fixed keys. The SerializationInfo
 * constructor reads them back under the same keys and types, so renaming a key or changing a
 * field's type means changing both.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class HighscoreData : ISerializable {
    private Dictionary<string, LevelScore> levelScores;
    private Dictionary<string, int> cityExperience;
    private int currency;

    public HighscoreData() {
        levelScores = new Dictionary<string, LevelScore>();
        cityExperience = new Dictionary<string, int>();
    }

    public HighscoreData(SerializationInfo info, StreamingContext ctxt) {
        levelScores = (Dictionary<string, LevelScore>)info.GetValue("levelScores", typeof(Dictionary<string, LevelScore>));
        cityExperience = (Dictionary<string, int>)info.GetValue("cityExperience", typeof(Dictionary<string, int>));
        currency = (int)info.GetValue("currency", typeof(int));
    }

    public void AddCurrency(int val)
    {
        currency += val;
    }

    public void SubstractCurrency(int val)
    {
        currency -= val;
    }

    public int GetCurrency()
    {
        return currency;
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made by callers change the data
    /// that gets serialized.
    /// </summary>
    public Dictionary<string, LevelScore> GetHighscoreDict()
    {
        return levelScores;
    }

    public void UpdateLevelScore(string levelId, LevelScore levelScore)
    {
        // The stored value is a new LevelScore built from the argument, not the caller's object,
        // and any existing entry for levelId is replaced.
        if (levelScores.ContainsKey(levelId)) {
            levelScores[levelId] = new LevelScore(levelScore);
        } else {
            levelScores.Add(levelId, new LevelScore(levelScore));
        }
    }

    public int GetCityExperience(string levelName)
    {
        // A level with no entry reports 0 experience, and nothing is added to the dictionary.
        if (cityExperience.ContainsKey(levelName))
        {
            return cityExperience[levelName];
        }
        else
        {
            return 0;
        }
    }

    public void AddCityExperience(string levelName, int additionalExperience)
    {
        // The first experience for a level creates its entry, and later calls add to the running
        // total.
        if (cityExperience.ContainsKey(levelName))
        {
            cityExperience[levelName] += additionalExperience;
        }
        else
        {
            cityExperience.Add(levelName, additionalExperience);
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("levelScores", levelScores);
        info.AddValue("cityExperience", cityExperience);
        info.AddValue("currency", currency);
    }
}
