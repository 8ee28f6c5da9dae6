/*
 * Holds shared string constants: names of manager and GUI objects, an animator name, object pool
 * names, and names of instantiated manager copies. Because they are const, their values are
 * compiled into each assembly that uses them, so a changed value takes effect only after those
 * assemblies are rebuilt.
 */
using UnityEngine;

/// <summary>
/// The Constants file. Please put constants here in the form as shown.
/// </summary>
public static class Constants
{

	public const string GRID_TAG = "Grid";
	public const string ENEMY_TAG = "Enemy";
	public const string ENEMY_TARGET_TAG = "EnemyTarget";
	public const string INVENTORY_TAG = "Inventory";
	public const string MENU_MANAGER_TAG = "MenuManager";
	public const string WAVE_MANAGER_TAG = "WaveManager";
	public const string SHOP_MANAGER_TAG = "ShopManager";
	public const string ENEMY_MANAGER_TAG = "EnemyManager";
	public const string SCORE_MANAGER_TAG = "ScoreManager";
	/// <summary>
	/// Same value as ABILITY_BUTTON, so both names match the same string.
	/// </summary>
	public const string TOWER_POWER_UP_TAG = "TowerPowerUp";
	public const string UPGRADE_MANAGER_TAG = "UpgradeManager";
	public const string TOWER_DESCRIPTION_TAG = "TowerDescription";
	public const string HIGHSCORE_MANAGER_TAG = "HighscoreManager";
	public const string PROJECTILE_MANAGER_TAG = "ProjectileManager";
	public const string PATH_FINDING_MANAGER_TAG = "PathFindingManager";
	public const string TOWER_UPGRADE_MANAGER_TAG = "TowerUpgradeManager";
	public const string META_CURRENCY_MANAGER_TAG = "MetaCurrencyManager";
	public const string GENERAL_AUDIO_MANAGER_TAG = "GeneralAudioManager";
	public const string ENEMY_PROPERTY_MANAGER_TAG = "EnemyPropertyManager";
	/// <summary>
	/// Same value as TOWER_PROPERTY_MANAGER.
	/// </summary>
	public const string TOWER_PROPERTY_MANAGER_TAG = "TowerPropertyManager";

	public const string MENU_POP_UP_TAG = "MenuPopUp";
	public const string GUI_CAMERA_TAG = "GUICamera";
	public const string SCREEN_FLASH_TAG = "ScreenFlash";
	public const string WAVE_GUI_OBJECT_TAG = "WaveGUIObject";
	public const string TOWER_HUD_TAG = "TowerHUD";
	
	public const string ICE_VASE_ANIMATOR_NAME_TAG = "vase_anim2";
	
	/// <summary>
	/// The two pool names differ, so a lookup by one never matches the other.
	/// </summary>
	public const string ACTIVE_POOL = "activePool";
	public const string DEACTIVE_POOL = "deactivePool";
	
	public const string TOWER_PROPERTY_MANAGER = "TowerPropertyManager";
	
	/// <summary>
	/// Unity appends "(Clone)" to the name of an object made by Instantiate, so these match copies
	/// of objects named UpgradeManager and TowerUpgradeManager.
	/// </summary>
	public const string UPGRADE_MANAGER_INSTANCE = "UpgradeManager(Clone)";
	public const string TOWER_UPGRADE_MANAGER_INSTANCE = "TowerUpgradeManager(Clone)";
	
	public const string ABILITY_BUTTON = "TowerPowerUp";
}
