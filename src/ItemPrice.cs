/*
 * At Start, shows the shop price of the parent's item in a child TextMesh. It maps the item type
 * to the string key that Shop prices use. The price is written once and is not refreshed if it
 * changes later.
 */
using UnityEngine;

/// <summary>
/// Item price.
/// The prices of the items that are in the game
/// of selection and to purchase
/// </summary>
public class ItemPrice : MonoBehaviour {
	private TextMesh price;
	private Shop shopManager;
	
	/// <summary>
	/// Start this instance.
	/// initiates the price of the item
	/// and sets the text to be the price
	/// of the item that was turned to text
	/// </summary>
	void Start () {
		price = GetComponentInChildren<TextMesh> ();
		shopManager = (Shop)FindObjectOfType(typeof(Shop));
		// Needs a parent that carries a TouchItems component.
		TouchItems item = transform.parent.gameObject.GetComponent<TouchItems> ();
		price.text = shopManager.GetItemPrice (WhatItemIHave(item.GetItemType())).ToString();
	}
	/// <summary>
	/// Whats the item I have.
	/// method used to set the price of that item
	/// </summary>
	/// <returns>The item I have.</returns>
	/// <param name="type">Type.</param>
	private string WhatItemIHave(Enumerators.ItemTypes type) {
		switch(type) {
		case Enumerators.ItemTypes.BOMB:
			return "Bomb";
		case Enumerators.ItemTypes.CRYSTAL:
			return "Crystal"; 
		case Enumerators.ItemTypes.FREEZE:
			return "Freeze";
		}
		// Types not listed above map to an empty key.
		return string.Empty;
	}
}
