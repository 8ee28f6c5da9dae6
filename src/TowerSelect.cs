/*
 * A plain pair of tower type and upgrade level. The defaults are type NONE and level one, and
 * SelectionManager treats a NONE type as no tower selected.
 */
using UnityEngine;

public class TowerSelect {
	public Enumerators.TowerTypes towerType;
	public Enumerators.UpgradeLevels towerLevel;

	public TowerSelect() {
		this.towerType = Enumerators.TowerTypes.NONE;
		this.towerLevel = Enumerators.UpgradeLevels.LEVEL_ONE;
	}

	public TowerSelect(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level) {
		this.towerType = type;
		this.towerLevel = level;
	}

	public TowerSelect(Enumerators.TowerTypes type) {
		this.towerType = type;
		this.towerLevel = Enumerators.UpgradeLevels.LEVEL_ONE;
	}

	public Enumerators.TowerTypes GetTowerType() {
		return this.towerType;
	}

	public Enumerators.UpgradeLevels GetTowerLevel() {
		return this.towerLevel;
	}
}
