/*
 * Maps each enemy type to an EnemyTypeProperties block set in the inspector, which Enemy looks up
 * in Awake to load HP, armor, speed, bounty and fly.
 */
using UnityEngine;

public class EnemyPropertyManager : MonoBehaviour
{
    public EnemyTypeProperties boss;
    public EnemyTypeProperties fighter;
    public EnemyTypeProperties fighterSprinter;
    public EnemyTypeProperties fighterTank;
    public EnemyTypeProperties flier;
    public EnemyTypeProperties sprinter;
    public EnemyTypeProperties sprinterTank;
    public EnemyTypeProperties tank;

    public EnemyTypeProperties GetEnemyTypeProperties(Enumerators.EnemyTypes enemyType)
    {
        switch (enemyType)
        {
            case Enumerators.EnemyTypes.BOSS:
                return boss;
            case Enumerators.EnemyTypes.FIGHTER:
                return fighter;
            case Enumerators.EnemyTypes.FIGHTER_SPRINTER:
                return fighterSprinter;
            case Enumerators.EnemyTypes.FIGHTER_TANK:
                return fighterTank;
            case Enumerators.EnemyTypes.FLIER:
                return flier;
            case Enumerators.EnemyTypes.SPRINTER:
                return sprinter;
            case Enumerators.EnemyTypes.SPRINTER_TANK:
                return sprinterTank;
            case Enumerators.EnemyTypes.TANK:
                return tank;
            // Any type value without a case here yields null.
            default:
                return null;
        }
    }
}

/// <summary>
/// Marked serializable so that each field above appears in the inspector as one group of five
/// stats.
/// </summary>
[System.Serializable]
public class EnemyTypeProperties
{
    public float HP;
    public float armor;
    public float speed;
    public int bounty;
    public bool fly;
}
