/*
 * Defines the serializable stat blocks for towers. A shared base holds name, description, cost and
 * range, and shooter and status variants add their own fields and a Clone that copies them.
 * Per-type containers hold one block per level. A container's GetProperties copies the requested
 * level into a new object and, when an upgrade manager is passed, scales that copy by the factors
 * the manager returns. The stored level blocks therefore keep their authored values between calls.
 * UltimateTower combines shooter and status fields and returns itself, unscaled.
 */
using UnityEngine;

// These classes contain properties for Shooter and Status towers.

// A class that encapsulates the shared tower properties.
// This way the shooter and status tower properties can expand independently even if they can stem back to the shared properties if needed.

[System.Serializable]
public class SharedProperties
{
    public string towerName;
    public string description;
    public int cost;
    public float range;
}

// An object to hold the shooter tower properties

[System.Serializable]
public class ShooterProperties : SharedProperties
{
    public float shootDelay;
    public float bulletSpeed;
    public float bulletDamage;        // Base damage
    public float splashRadius;      // Splash variant
    public float splashDamage;
    /// <summary>
    /// New instances start with a shoot height of 1, and Clone overwrites it with the source's
    /// value.
    /// </summary>
    public float ShootHeight = 1f;

    public Enumerators.ProjectileTypes bulletType;

    // Ability properties
    public float abilityDuration;
    public float abilityDamagePercentage;

    /// <summary>
    /// Copies every field from props, including the inherited shared fields, into this instance;
    /// props must not be null.
    /// </summary>
    public void Clone(ShooterProperties props)
    {
        towerName = props.towerName;
        description = props.description;
        cost = props.cost;
        range = props.range;

        shootDelay = props.shootDelay;
        bulletSpeed = props.bulletSpeed;
        bulletDamage = props.bulletDamage;

        splashRadius = props.splashRadius;
        splashDamage = props.splashDamage;
        bulletType = props.bulletType;

        abilityDuration = props.abilityDuration;
        abilityDamagePercentage = props.abilityDamagePercentage;

        ShootHeight = props.ShootHeight;
    }
}

// An object to hold the status tower properties

[System.Serializable]
public class StatusProperties : SharedProperties
{
    public float slowDown;
    public float goldModifier;

    public void Clone(StatusProperties props)
    {
        towerName = props.towerName;
        description = props.description;
        cost = props.cost;
        range = props.range;

        slowDown = props.slowDown;
        goldModifier = props.goldModifier;
    }
}

// This class contains the level properties for shooter towers

[System.Serializable]
public class ShooterContainer
{
    public ShooterProperties level1;
    public ShooterProperties level2;
    public ShooterProperties level3;
    public ShooterProperties level4;
    public ShooterProperties level5;
    public ShooterProperties level6;

    public ShooterProperties GetProperties(Enumerators.UpgradeLevels level, TowerUpgradeManager man = null, Enumerators.TowerTypes type = Enumerators.TowerTypes.NONE)
    {
        // Working on a fresh copy keeps level1 to level5 at their authored values, since
        // ApplyUpdates multiplies in place; a level outside one to five matches no case and
        // returns this default-valued object.
        ShooterProperties container = new ShooterProperties();
        switch(level)
        {
            case Enumerators.UpgradeLevels.LEVEL_ONE:
            container.Clone(level1);
            break;
        case Enumerators.UpgradeLevels.LEVEL_TWO:
            container.Clone(level2);
            break;
        case Enumerators.UpgradeLevels.LEVEL_THREE:
            container.Clone(level3);
            break;
        case Enumerators.UpgradeLevels.LEVEL_FOUR:
            container.Clone(level4);
            break;
		case Enumerators.UpgradeLevels.LEVEL_FIVE:
			container.Clone(level5);
			break;
        }
        if(man != null)
        {
            ApplyUpdates(container, man, type);
        }
        return container;
    }

    /// <summary>
    /// Reads five factors from the manager; MAGE uses the mage factors, and every other type,
    /// including the NONE default, takes the warrior branch.
    /// </summary>
    private void ApplyUpdates(ShooterProperties props, TowerUpgradeManager man = null, Enumerators.TowerTypes type = Enumerators.TowerTypes.NONE)
    {
		float[] upgrade;

		// Apply the upgrades

		if (type == Enumerators.TowerTypes.MAGE)
		{
			upgrade = man.DoUpgrades(Enumerators.UpgradeTypes.MAGE);

			// Apply the properties

			props.bulletDamage *= upgrade[0];
			props.range *= upgrade[1];
			// Cost is scaled and then rounded to a whole number, e.g. 100 times 1.25 gives 125.
			props.cost = Mathf.RoundToInt(props.cost * upgrade[2]);
			props.shootDelay *= upgrade[3];
			// Damage is multiplied by both the first and the fifth factor, so factors of 1.1 and
			// 1.2 turn 10 damage into 13.2.
			props.bulletDamage *= upgrade[4];
		}
		else  // Warrior towers
		{
			upgrade = man.DoUpgrades(Enumerators.UpgradeTypes.WARRIOR);

			// Apply the properties

			props.bulletDamage *= upgrade[0];
			props.splashDamage *= upgrade[1];
			// In this branch cost uses the fourth factor and range the third, the reverse of the
			// mage order.
			props.cost = Mathf.RoundToInt(props.cost * upgrade[3]);
			props.range *= upgrade[2];
			props.shootDelay *= upgrade[4];
		}
    }
}

// This class contains the Ultimate Tower properties

[System.Serializable]
public class UltimateTower : SharedProperties
{
	public float shootDelay;
    public float bulletSpeed;
    public float bulletDamage;        // Base damage
    public float splashRadius;      // Splash variant
    public float splashDamage;
    public Enumerators.ProjectileTypes bulletType;
    public float ShootHeight = 1f;

    // Ability properties
    public float abilityDuration;
    public float abilityDamagePercentage;

    public float slowDown;
    public float goldModifier;

    /// <summary>
    /// Returns this same instance rather than a copy, with no upgrade factors, so a change made by
    /// a caller to the result changes the stored ultimate stats.
    /// </summary>
    public UltimateTower GetProperties()
    {
        return this;
    }
}

// This class contains the level properties for status towers

[System.Serializable]
public class StatusContainer
{
    public StatusProperties level1;
    public StatusProperties level2;
    public StatusProperties level3;
    public StatusProperties level4;
    public StatusProperties level5;
    public StatusProperties level6;

    public StatusProperties GetProperties(Enumerators.UpgradeLevels level, TowerUpgradeManager man = null, Enumerators.TowerTypes type = Enumerators.TowerTypes.NONE)
    {
        // As with shooters, the copy protects the stored levels, and an unmatched level returns
        // default values.
        StatusProperties container = new StatusProperties();
        switch (level)
        {
        case Enumerators.UpgradeLevels.LEVEL_ONE:
            container.Clone(level1);
            break;
        case Enumerators.UpgradeLevels.LEVEL_TWO:
            container.Clone(level2);
            break;
        case Enumerators.UpgradeLevels.LEVEL_THREE:
            container.Clone(level3);
            break;
        case Enumerators.UpgradeLevels.LEVEL_FOUR:
            container.Clone(level4);
            break;
		case Enumerators.UpgradeLevels.LEVEL_FIVE:
			container.Clone(level5);
			break;
        }
        if (man != null)
        {
            ApplyUpdates(container, man);
        }
        return container;
    }

    private void ApplyUpdates(StatusProperties props, TowerUpgradeManager man)
    {
        // Status towers take the STATUS factors regardless of the type passed to GetProperties.
        float[] upgrade = man.DoUpgrades(Enumerators.UpgradeTypes.STATUS);

		// Apply upgrades

        props.slowDown *= upgrade[0];
        props.cost = Mathf.RoundToInt(props.cost * upgrade[1]);
        // The gold factor is added rather than multiplied: a factor of 1.2 adds 0.2, turning a
        // modifier of 1.0 into 1.2 and 0.5 into 0.7.
        props.goldModifier += upgrade[2]-1;
        props.range *= upgrade[3];
		// Slow-down is scaled twice, by the first and the fifth factors.
		props.slowDown *= upgrade[4];
    }
}
