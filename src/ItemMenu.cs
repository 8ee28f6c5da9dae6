/*
 * Spends meta currency to pick an item for use. For bomb, freeze and crystal, it checks the price
 * from Shop, deducts it, and then passes a SelectedObject of that type to SelectionManager. Start
 * replaces the itemSelect prefab reference with a spawned copy, finds the shop and currency
 * managers by tag and selects the item carousel's (ItemMenuGUI) choices without a charge; the item
 * is paid when used. The remaining item type is selected without any price check or charge. Update
 * clears pressed on every left-button release.
 */
using UnityEngine;

/// <summary>
/// Item menu.
/// in game gui for when you are in the map you can select
/// the items you have in your inventory
/// </summary>
public class ItemMenu : MonoBehaviour
{
	private bool pressed = false;
	
	private int bombAmount = 0;
	private int freezeAmount = 0;
	
	[SerializeField]
	private bool showDialog = true;
	[SerializeField]
	private GameObject itemSelect;
	public static int crystalAmount = 0;
	
	private Inventory inventory;
	private MetaCurrencyManager metaCurrency;
	private Shop shopManager;



	/// <summary>
	/// Start this instance.
	/// creates the item selection and finds the shop
	/// and currency managers
	/// </summary>
	
	void Start()
	{
		// The field is overwritten with the clone, so after Start it no longer refers to the
		// prefab.
		itemSelect = (GameObject)Instantiate (itemSelect);
		shopManager = GameObject.FindGameObjectWithTag ("ShopManager").GetComponent<Shop> ();
		metaCurrency = GameObject.FindGameObjectWithTag ("MetaCurrencyManager").GetComponent<MetaCurrencyManager>();
		ItemMenuGUI.itemSelection += OnItemSelection;
	}

	void OnDestroy()
	{
		ItemMenuGUI.itemSelection -= OnItemSelection;
	}

	// A carousel choice selects its item as a HUD item button does; SelectionManager charges on use.
	void OnItemSelection(TouchItems item)
	{
		SelectionManager.selectElement(new SelectedObject(item.GetItemType()));
	}
	/// <summary>
	/// Update this instance.
	/// clears the pressed state when the mouse button is released
	/// </summary>
	
	void Update()
	{
		
		if (Input.GetMouseButtonUp(0))
		{
			pressed = false;
		}
		
	}
	/// <summary>
	/// Raises the item button click event.
	/// if you have enough sunbeads you can purchase an item
	/// and select that item to be used on your towers
	/// and can use it in game.
	/// </summary>
	/// <param name="itemType">Item type.</param>
	void OnItemButtonClick(Enumerators.ItemTypes itemType)
	{
		// The check runs before the charge. When currency is short, nothing happens and nothing is
		// selected. The string key must match the one Shop uses, as in ItemPrice.
		if (itemType == Enumerators.ItemTypes.BOMB && metaCurrency.CheckCurrency (shopManager.GetItemPrice ("Bomb"))) {
			Debug.Log(shopManager.GetItemPrice ("Bomb"));
			metaCurrency.UseCurrency(shopManager.GetItemPrice ("Bomb"));
			SelectionManager.selectElement(new SelectedObject(Enumerators.ItemTypes.BOMB));
		}
		
		if (itemType == (Enumerators.ItemTypes.FREEZE) && metaCurrency.CheckCurrency (shopManager.GetItemPrice ("Freeze"))) {
			Debug.Log(shopManager.GetItemPrice ("Freeze"));
			metaCurrency.UseCurrency(shopManager.GetItemPrice ("Freeze"));
			SelectionManager.selectElement(new SelectedObject(Enumerators.ItemTypes.FREEZE));
		}
		
		if (itemType == (Enumerators.ItemTypes.CRYSTAL) && metaCurrency.CheckCurrency (shopManager.GetItemPrice ("Crystal"))) {
			Debug.Log(shopManager.GetItemPrice ("Crystal"));
			metaCurrency.UseCurrency(shopManager.GetItemPrice ("Crystal"));
			SelectionManager.selectElement(new SelectedObject(Enumerators.ItemTypes.CRYSTAL));
		}
		// This type is selected for free. No currency is checked or used.
		if (itemType == Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF) {
			SelectionManager.selectElement(new SelectedObject(Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF));
		}
	}
}
