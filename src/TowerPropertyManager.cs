using UnityEngine;

// This object contains a tower's stats.
// It is kept alive across scene loads

public class TowerPropertyManager : MonoBehaviour {

	// These objects are containers for specified tower types.
	// This is done to increase object readability for the editor
	// These properties should not be touched in runtime
	public ShooterContainer MAGE;
	public ShooterContainer WARRIOR;
	public StatusContainer STATUS;
	public UltimateTower ULTIMATE;

	[SerializeField]
	private float statsModifier = 1.5f;

	private TowerUpgradeManager upgradeManager;	

	void Awake()
	{
	}

	void Start()
	{
		// Fetch the manager
		upgradeManager = GameObject.Find("TowerUpgradeManager(Clone)").GetComponent<TowerUpgradeManager>();
		GameObject.FindGameObjectWithTag("UpgradeManager").GetComponent<UpgradeManagerGUI>().SomeUpgradeBought += UpdateProperties;

		DontDestroyOnLoad(gameObject);
		UpdateProperties(null);
	}

	public SharedProperties GetSharedProperties(GameObject go, bool sharedProps)
	{
		Tower tower = go.GetComponent<Tower>();
		
		// Set object's type and return object's properties from the container
		// Now it will not be referenced ShooterContainer but a much smaller SharedProperties class, as further
		// shooter and status tower properties will be treated exclusively at other class and won't be referenced anymore
		switch(tower.GetTowerType())
		{
		case Enumerators.TowerTypes.WARRIOR:
			if (!sharedProps)	// When used for constructing towers don't set these properties
			{
				go.GetComponent<Shooter>().SetBulletType(Enumerators.ProjectileTypes.SPLASH);
				go.GetComponent<Shooter>().SetUpgradeType(Enumerators.UpgradeTypes.WARRIOR);
			}
			return WARRIOR.GetProperties(tower.GetTowerLevel(), upgradeManager, Enumerators.TowerTypes.WARRIOR);
		case Enumerators.TowerTypes.MAGE:
			if (!sharedProps)
			{
				go.GetComponent<Shooter>().SetBulletType(Enumerators.ProjectileTypes.ARROW);
				go.GetComponent<Shooter>().SetUpgradeType(Enumerators.UpgradeTypes.MAGE);
			}
			return MAGE.GetProperties(tower.GetTowerLevel(), upgradeManager, Enumerators.TowerTypes.MAGE);
		case Enumerators.TowerTypes.STATUS:
			if (!sharedProps)
			{
				go.GetComponent<StatusTower>().SetUpgradeType(Enumerators.UpgradeTypes.STATUS);    // Set the towers upgrade dynamics
			}
			return STATUS.GetProperties(tower.GetTowerLevel(), upgradeManager, Enumerators.TowerTypes.STATUS);
		case Enumerators.TowerTypes.ULTIMATE:
			return ULTIMATE.GetProperties();
		default:
			return null;
		}
	}

	void UpdateProperties(Upgrade u)
	{
		for (int i = 1; i < 6; i++)
		{
			MAGE.GetProperties((Enumerators.UpgradeLevels)i, upgradeManager, Enumerators.TowerTypes.MAGE);
		}
		for (int i = 1; i < 6; i++)
		{
			WARRIOR.GetProperties((Enumerators.UpgradeLevels)i, upgradeManager, Enumerators.TowerTypes.WARRIOR);
		}
		for (int i = 1; i < 6; i++)
		{
			STATUS.GetProperties((Enumerators.UpgradeLevels)i, upgradeManager, Enumerators.TowerTypes.NONE);
		}
	}

	public int GetTowerCost(Enumerators.TowerTypes towerType, Enumerators.UpgradeLevels level)
	{
		switch(towerType)
		{
		case Enumerators.TowerTypes.WARRIOR:
			return WARRIOR.GetProperties(level, upgradeManager, towerType).cost;
		case Enumerators.TowerTypes.MAGE:
			return MAGE.GetProperties(level, upgradeManager, towerType).cost;
		case Enumerators.TowerTypes.STATUS:
			return STATUS.GetProperties(level, upgradeManager, towerType).cost;
		case Enumerators.TowerTypes.ULTIMATE:
			return ULTIMATE.GetProperties().cost;
		}
		return 0;
	}

	public float GetStatsModifier()
	{
		return statsModifier;
	}
}
