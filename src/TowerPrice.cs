/*
 * Shows the cost of the tower type and upgrade level taken from the parent's TouchTower, black
 * when the level's gold covers it and red otherwise.
 */
using UnityEngine;

public class TowerPrice : MonoBehaviour
{
	private TextMesh price;
	private CellTowerManager manager;
	private Enumerators.UpgradeLevels level;
	private Enumerators.TowerTypes type;
	private TowerPropertyManager tpm;
	private ScoreManager scoreManager;
	
	void Start () 
	{
		price = GetComponentInChildren<TextMesh>();
		scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager> ();
		tpm = GameObject.FindGameObjectWithTag("TowerPropertyManager").GetComponent<TowerPropertyManager>();
		
		if(tpm == null)
		{
			Debug.Log("I have not found the towerprops!");
		}
		var towerClick = transform.parent.gameObject.GetComponent<TouchTower>();
		
		level = towerClick.GetLevel();
		type = towerClick.GetTowerType();
		
		// The text is set once here; only the color is refreshed later.
		price.text = tpm.GetTowerCost(type, level).ToString();
		
		if(tpm.GetTowerCost(type, level) <= scoreManager.GetLevelScore().GetGold())
			price.renderer.material.color = Color.black;
		else
			price.renderer.material.color = Color.red;
		
	}
	
	void Update()
	{
		// Rechecked every frame because gold changes during play: with a cost of 50, 50 gold shows
		// black and 49 shows red.
		if(tpm.GetTowerCost(type, level) <= scoreManager.GetLevelScore().GetGold())
			price.renderer.material.color = Color.black;
		else
			price.renderer.material.color = Color.red;
	}
}
