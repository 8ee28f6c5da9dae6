/*
 * Turns the upgrades the player has bought into five tuning values for one tower type. DoUpgrades
 * finds the UpgradeManager by its tag and takes the bought upgrades of the requested type. For
 * each bought level it writes the matching serialized value into that level's slot, leaving 1
 * everywhere else. The object survives scene loads, so the values set in the editor stay available
 * in levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerUpgradeManager : MonoBehaviour
{

    //splash
    [SerializeField]
    private float splash_shotDamage = 1f;
    [SerializeField]
    private float splash_price = 1f;
    [SerializeField]
    private float splash_attackSpeed = 1f;
    [SerializeField]
    private float splash_range = 1f;
    [SerializeField]
    private float splash_splashDamage = 1f;

    //piercing
    [SerializeField]
    private float piercing_damage = 1f;
    [SerializeField]
    private float piercing_price = 1f;
    [SerializeField]
    private float piercing_attackSpeed = 1f;
    [SerializeField]
    private float piercing_range = 1f;
    [SerializeField]
    private float piercing_damageSecondLevel = 1f;

    //status
    [SerializeField]
    private float status_slow = 1f;
    [SerializeField]
    private float status_price = 1f;
    [SerializeField]
    private float status_goldModifier = 1f;
    [SerializeField]
    private float status_range = 1f;
    [SerializeField]
    private float status_slowSecondLevel = 1f;

	// Use this for initialization
	void Awake ()
	{
        DontDestroyOnLoad(this.gameObject);
	}

    /// <summary>
    /// Slot order differs by type. WARRIOR fills shot damage, splash damage, range, price and
    /// attack speed. MAGE fills damage, range, price, attack speed and second-level damage. STATUS
    /// fills slow, price, gold modifier, range and second-level slow. Callers must read the array
    /// in the order for the type they pass.
    /// </summary>
    public float[] DoUpgrades(Enumerators.UpgradeTypes type)
    {

        // Requires an object tagged UpgradeManager that carries the component, and the lookup runs
        // on every call.
        UpgradeManager upgradeManager = GameObject.FindGameObjectWithTag("UpgradeManager").GetComponent<UpgradeManager>();
        List<Upgrade> upgrades = upgradeManager.GetUpgradesByType(type);
		
        float[] returnList = new float[5];

        for (int i = 0; i < 5; i++)
        {
            // Every slot starts at 1, so a level that was not bought keeps 1 in its slot.
            returnList[i] = 1;
        }

        if(type == Enumerators.UpgradeTypes.WARRIOR)
        {
            // Each bought level writes one slot. A WARRIOR with LEVEL_ONE and LEVEL_THREE bought
            // gives [splash_shotDamage, 1, splash_range, 1, 1], and a level bought twice writes
            // the same value again.
            foreach (var item in upgrades)
            {
                switch(item.GetLevel())
                {
                    case Enumerators.UpgradeLevels.LEVEL_ONE:
                        returnList[0] = splash_shotDamage;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_TWO:
                        returnList[1] = splash_splashDamage;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_THREE:
                        returnList[2] = splash_range;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_FOUR:
                        returnList[3] = splash_price;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_FIVE:
                        returnList[4] = splash_attackSpeed;
                        break;
                                
                }
            }
            return returnList;
        }else if (type == Enumerators.UpgradeTypes.MAGE)
        {
            foreach (var item in upgrades)
            {
                switch (item.GetLevel())
                {
                    case Enumerators.UpgradeLevels.LEVEL_ONE:
                        returnList[0] = piercing_damage;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_TWO:
                        returnList[1] = piercing_range;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_THREE:
                        returnList[2] = piercing_price;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_FOUR:
                        returnList[3] = piercing_attackSpeed;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_FIVE:
                        returnList[4] = piercing_damageSecondLevel;
                        break;

                }
            }
            return returnList;
        }else if (type == Enumerators.UpgradeTypes.STATUS)
        {
            foreach (var item in upgrades)
            {
                switch (item.GetLevel())
                {
                    case Enumerators.UpgradeLevels.LEVEL_ONE:
                        returnList[0] = status_slow;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_TWO:
                        returnList[1] = status_price;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_THREE:
                        returnList[2] = status_goldModifier;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_FOUR:
                        returnList[3] = status_range;
                        break;
                    case Enumerators.UpgradeLevels.LEVEL_FIVE:
                        returnList[4] = status_slowSecondLevel;
                        break;

                }
            }
            return returnList;
        }

        // Any type other than WARRIOR, MAGE or STATUS yields null instead of an array, so callers
        // must handle that.
        return null;
    }
}
