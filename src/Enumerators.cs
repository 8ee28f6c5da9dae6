using System;


/// <summary>
/// The Enumerators file. This contains the enum declarations. Please anticipate future needs and enumerate them here.
/// </summary>
public static class Enumerators
{
	//Enum to hold the states of a villager.
	public enum VillagerState
	{
		HAPPY, CALM, ALERT, ALERT_SHAKE_HANDS
	}

	//Enum to hold the difficulties of the game.
	public enum Difficulty
	{
		ROOKIE, NORMAL, EXTREME
	}

	//Enum to hold the different enemy types
	public enum EnemyTypes
	{
		FIGHTER, TANK, SPRINTER, FLIER, FIGHTER_SPRINTER, FIGHTER_TANK, SPRINTER_TANK, BOSS
	}

	//Enum for the different towers in the game.
	public enum TowerTypes
	{
		NONE, WARRIOR, MAGE, STATUS, ULTIMATE, DESTROY_TOWER
	}

	//Enum for the different upgrade levels of the game.
	//This starts at 1 so that the number can easily correspond to the button being pressed.
	public enum UpgradeLevels
	{
		LEVEL_ONE = 1, LEVEL_TWO, LEVEL_THREE, LEVEL_FOUR, LEVEL_FIVE, LEVEL_SIX
	}

	//Enum to represent the different types of upgrades available.
	public enum UpgradeTypes
	{
		ITEMS, ABILITIES, WARRIOR, MAGE, STATUS
	}

	//Enumerator to hold the types of power ups
	public enum ItemTypes
	{
		NONE, BOMB, CRYSTAL, FREEZE, RANDOMABILITYIDONTKNOWTHENAMEOF
	}

	//Enum for the level. Allows the project to be scalable and add new levels.
	public enum Level 
	{
		LEVEL1, LEVEL2, LEVEL3, LEVEL4, LEVEL5
	}
	
	public enum ProjectileTypes
	{
		NONE, ARROW, SPLASH, EXPLOSION
	}
	
}
