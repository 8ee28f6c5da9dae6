/*
 * Stores display text for each tower upgrade and keeps it across scene loads. Mage, Warrior and
 * Status are indexed by upgrade level minus one, so a level whose value is 1 reads element 0;
 * Ultimate has one entry for every level, and other tower types get null.
 */
using UnityEngine;

[System.Serializable]
public class Description
{
    public string title = "Some Title";
    public string[] attributes;
}

public class TowerDescriptions : MonoBehaviour 
{
    public Description[] Mage;
    public Description[] Warrior;   
    public Description[] Status;
    public Description Ultimate;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public Description GetDescription(Enumerators.TowerTypes towerType, Enumerators.UpgradeLevels level)
    {
        switch (towerType)
        {
            case Enumerators.TowerTypes.MAGE:
                return Mage[System.Convert.ToInt32(level) - 1];
            case Enumerators.TowerTypes.WARRIOR:
                return Warrior[System.Convert.ToInt32(level) - 1];
            case Enumerators.TowerTypes.STATUS:
                return Status[System.Convert.ToInt32(level) - 1];
            case Enumerators.TowerTypes.ULTIMATE:
                return Ultimate;
            default:
                return null;
        }
    }
}
