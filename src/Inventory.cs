/*
 * Holds the player's owned shop items and a separate list of items moved into a selection,
 * surviving scene loads. The getters return the live lists, so callers such as InventoryGUI see
 * later changes without asking again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

    private List<ShopItem> inventoryList = new List<ShopItem>();  
    private List<ShopItem> selectedList = new List<ShopItem>();

	void Awake () {
       DontDestroyOnLoad(transform.gameObject);
    }
	
	
    public  List<ShopItem> GetItemList()
    {
      return inventoryList;
    }

    public List<ShopItem> GetSelectedItemList()
    {
      return selectedList;
    }

    public void AddItemToList(ShopItem it)
    {
        inventoryList.Add(it);
    }

    public void RemoveItemFromList(ShopItem it)
    {
       inventoryList.Remove(it);
    }

    public void RemoveItemFromListByName(string name)
    {
        // Only the first item with a matching name is removed, and the method returns at once so
        // the enumeration never continues over the changed list.
        foreach(ShopItem si in inventoryList)
        {
            if(si.name == name)
            {
                inventoryList.Remove(si);
                return;
            }
        }
    }

    public void MoveItemToSelectedListByName(string name)
    {
        foreach (ShopItem si in inventoryList)
        {
            if (si.name == name)
            {               
                selectedList.Add(si);
                inventoryList.Remove(si);
                return;
            }
        }
    }

}
