/*
 * Runs a wrapping carousel over availableItems, with exactly one item active. MoveLeft and
 * MoveRight step the index and wrap at either end. Each move hides the old item, shows the new one
 * and raises the static itemSelection event with it. SetSelection re-announces the current item.
 * Start must run first, and the list must not be empty.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Item menu GU.
/// handles the selection of the items
/// in the map for the player to see which
/// is the selected item
/// </summary>
public class ItemMenuGUI : MonoBehaviour 
{
	public delegate void itemSelectionDelegate(TouchItems obj);
	/// <summary>
	/// Subscribers receive the item shown after each move, or the item confirmed by SetSelection.
	/// </summary>
	public static event itemSelectionDelegate itemSelection;
	
	[SerializeField]
	private List<TouchItems> availableItems;
	private int index;
	private int numbOfSelection;
	private TouchItems selectedItem;
	/// <summary>
	/// Start this instance.
	/// used to make it available for selection on start
	/// </summary>
	void Start()
	{
		// The count is cached here, so items added to the list later are never reached. An empty
		// list makes the next line throw.
		numbOfSelection = availableItems.Count;
		selectedItem = availableItems[0];
	}
	/// <summary>
	/// Moves the left.
	/// used to change the selection from one item
	/// to another in a left faction
	/// </summary>
	public void MoveLeft() 
	{
		// Wraps backwards. With 3 items, index 0 becomes 2.
		if(index == 0)
		{
			index = numbOfSelection-1;
			// Unity's object test is false for both null and destroyed items, so hiding is skipped
			// for either.
			if(selectedItem)
			{
				selectedItem.gameObject.SetActive(false);
			}
			selectedItem = availableItems[index];
			selectedItem.gameObject.SetActive(true);
			itemSelection(selectedItem);
		}
		else
		{
			index--;
			if(selectedItem)
			{
				selectedItem.gameObject.SetActive(false);
			}
			selectedItem = availableItems[index];
			selectedItem.gameObject.SetActive(true);
			itemSelection(selectedItem);
		}
	}
		
	/// <summary>
	/// Moves the right.
	/// used to change the selection from one item
	/// to another in a right faction
	/// </summary>
	public void MoveRight()
	{
		// Wraps forwards. With 3 items, index 2 becomes 0.
		if(index == numbOfSelection-1)
		{
			index = 0;
			if(selectedItem)
			{
				selectedItem.gameObject.SetActive(false);
			}
			selectedItem = availableItems[index];
			selectedItem.gameObject.SetActive(true);
			itemSelection(selectedItem);
		}
		else
		{
			index++;
			if(selectedItem)
			{
				selectedItem.gameObject.SetActive(false);
			}
			selectedItem = availableItems[index];
			selectedItem.gameObject.SetActive(true);
			itemSelection(selectedItem);
		}
	}

	/// <summary>
	/// Sets the selection.
	/// used to set the selection of the items
	/// and highlight which is selected.
	/// </summary>
	public void SetSelection()
	{
		// Start already sets selectedItem, so this branch runs only if that item has since become
		// null or been destroyed.
		if(selectedItem == null)
		{
			selectedItem = availableItems[index];
			selectedItem.gameObject.SetActive(true);
			itemSelection(selectedItem);
		}
		else
		{
			itemSelection(selectedItem);
		}
	}
}
