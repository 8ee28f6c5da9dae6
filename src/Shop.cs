using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shoppen bestyrer alt det du skal købe, og hvad du skal kunne købe.
/// Attach denne til det empty object der har main shop tagget.
/// </summary>
public class Shop : MonoBehaviour
{

    //The itemer vi har.
    [SerializeField]
    private List<ShopItem> itemsToBuy = new List<ShopItem>();

    //lager styring.
    private Inventory inventoryManager;


	void Start ()
	{
        DontDestroyOnLoad(transform.gameObject);
        
        //hvis inventoryManageren er null skriv det til consollen.
        if(inventoryManager==null){
            Debug.LogError("No inventory found!");
        }
	}

    //set inventory
    public void setInventoryManager(Inventory inv)
    {
        inventoryManager = inv;
    }

    //get inventory
    public Inventory GetInventoryManager()
    {
        return inventoryManager;
    }

    //get items
    public List<ShopItem> GetItemsToBuy()
    {
        return itemsToBuy;
    }

    public void BuyItem(ShopItem it)
    {
       inventoryManager.AddItemToList( it);

    }

    public int GetItemPrice(string name)
    {
        for (int j = 0; j < itemsToBuy.Count; j++)
        { 
            if(itemsToBuy[j].GetName().CompareTo(name)==0)
            {
                return itemsToBuy[j].GetPrice();
            }
        }
        return -1;
    }
	
    	
}
