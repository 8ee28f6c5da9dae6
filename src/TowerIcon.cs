/*
 * One clickable icon per tower category: a click swaps the parent's texture, tells the
 * TowerMenuDisplay to show that category, selects the level-one tower of that type and raises
 * TowerIconSelected. Highlighting follows the display's static broadcast, so the icon it names is
 * lightened and every other icon is dimmed.
 */
using System;
using UnityEngine;

public class TowerIcon : MonoBehaviour 
{	
	// Delegate for tower icon
	public delegate void TowerIconDelegate(Enumerators.TowerTypes towerType);
	
	// Action for when towericon clicked
	public static event TowerIconDelegate TowerIconSelected;

	[SerializeField] private Enumerators.TowerTypes type;
	[SerializeField] private Texture myTexture;

	private TowerMenuDisplay menu;
	private ScoreManager scoreManager;
	
	void Start () 
	{
		// Assumes the display sits on the icon's grandparent in the hierarchy.
		menu = transform.parent.parent.gameObject.GetComponent<TowerMenuDisplay>();
		GetComponent<Clickable>().OnClick += OnClick; // Function called when clicked
		TowerMenuDisplay.highLightSelection += HandleTowerMenuDisplayhighLightSelection;
		SetHighLight(false);
	}

	void HandleTowerMenuDisplayhighLightSelection (GameObject obj)
	{
		if(obj == this.gameObject)
		{
			SetHighLight(true);
		}
		else
		{
			SetHighLight(false);
		}
	}
	
	void OnClick() // if clicked, do this command
	{
		// GA - Gameevent towericons
		if(GA_Enable.GAEnable)
		{
			// The score manager is looked up only when analytics are on, since it is needed only
			// for the event text.
			scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();

			GA.API.Design.NewEvent("TowerMenu Triggered on " + scoreManager.currentLevel);
		}

		transform.parent.renderer.material.mainTexture = this.myTexture;
		menu.SelectedCategory(this.gameObject ,type);
		SelectionManager.Deselect();
		// Deselect comes first so the new level-one tower selection replaces whatever was selected
		// before.
		SelectionManager.selectElement( new SelectedObject( new TowerSelect( type, Enumerators.UpgradeLevels.LEVEL_ONE ) ) );
		TowerIconSelected(type);
	}
	
	public void SetHighLight (bool isHighLighted)
	{
		if (gameObject.renderer)
		{
			if (isHighLighted)
			{
				// Highlighted icons are tinted 0.8 grey and others 0.5 grey; icons without a
				// renderer keep their look.
				gameObject.renderer.material.SetColor("_Color", new Color(0.8f,0.8f,0.8f,1f));
			}
			else
			{
				gameObject.renderer.material.SetColor("_Color", new Color(0.5f,0.5f,0.5f,1f));
			}
		}
	}
	
	public Enumerators.TowerTypes GetTowerType()
	{
		return type;
	}
	
	void OnDestroy()
	{
		GetComponent<Clickable>().OnClick -= OnClick;
		TowerMenuDisplay.highLightSelection -= HandleTowerMenuDisplayhighLightSelection;
	}
}
