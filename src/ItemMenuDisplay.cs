/*
 * Keeps one category panel visible, where each panel is the parent of one of the serialized
 * objects, and passes the chosen type on to highlight listeners.
 */
using UnityEngine;

public class ItemMenuDisplay : MonoBehaviour 
{
	public delegate void CategorySelectedDelegate(Enumerators.ItemTypes type);
	public static event CategorySelectedDelegate highLightSelection;

	[SerializeField]
	GameObject bomb;
	[SerializeField]
	GameObject freeze;
	[SerializeField]
	GameObject crystal;

	GameObject currentlySelected;

	/// <summary>
	/// The bomb panel is shown at start, so currentlySelected already holds an object when
	/// SelectedCategory first runs.
	/// </summary>
	void Start()
	{
		currentlySelected = bomb;
		currentlySelected.transform.parent.gameObject.SetActive(true);
	}

	public void SelectedCategory(GameObject icon, Enumerators.ItemTypes type)
	{
		// A type outside the three cases leaves the visible panel as it is, but the event below
		// still fires.
		switch (type)
		{
		case Enumerators.ItemTypes.BOMB: 
			currentlySelected.transform.parent.gameObject.SetActive(false);
			currentlySelected = bomb;
			currentlySelected.transform.parent.gameObject.SetActive(true);	
			break;
		case Enumerators.ItemTypes.FREEZE:
			currentlySelected.transform.parent.gameObject.SetActive(false);
			currentlySelected = freeze;
			currentlySelected.transform.parent.gameObject.SetActive(true);	
			break;
		case Enumerators.ItemTypes.CRYSTAL:
			currentlySelected.transform.parent.gameObject.SetActive(false);
			currentlySelected = crystal;
			currentlySelected.transform.parent.gameObject.SetActive(true);	
			break;
		}
		highLightSelection(type);
	}
}
