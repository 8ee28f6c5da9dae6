/*
 * Keeps one of three tower groups active, starting with the warrior group, and switches groups
 * when an icon reports a category.
 */
using UnityEngine;

public class TowerMenuDisplay : MonoBehaviour 
{	
	public delegate void CategorySelectedDelegate(GameObject obj);	
	public static event CategorySelectedDelegate highLightSelection;

	[SerializeField] private GameObject mageTowers;
 	[SerializeField] private GameObject stasisTowers;
 	[SerializeField] private GameObject warriorTowers;
	
	private GameObject currentlySelected;
	
	void Start()
	{
		currentlySelected = warriorTowers;	
		currentlySelected.SetActive(true);
	}


	public void SelectedCategory(GameObject icon, Enumerators.TowerTypes type)
	{
		// Every subscribed icon receives the clicked icon and updates its own highlight before the
		// groups are swapped.
		highLightSelection(icon);
		SelectionManager.Deselect();
		// Each case hides the old group before showing the new one; a type outside the three cases
		// leaves the current group shown.
		switch(type)
		{
		case Enumerators.TowerTypes.MAGE:
			currentlySelected.SetActive(false);
			currentlySelected = mageTowers;
			currentlySelected.SetActive(true);
			break;

		case Enumerators.TowerTypes.STATUS:
			currentlySelected.SetActive(false);
			currentlySelected = stasisTowers;
			currentlySelected.SetActive(true);
			break;

		case Enumerators.TowerTypes.WARRIOR:
			currentlySelected.SetActive(false);
			currentlySelected = warriorTowers;
			currentlySelected.SetActive(true);
			break;
		}
	}
}
