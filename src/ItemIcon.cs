/*
 * A category icon. When clicked, it shows its texture on its parent and switches the menu two
 * levels up to its category. It then replaces the current selection with one for its type and
 * raises a static event carrying that type.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour 
{
	public delegate void ItemIconDelegate(Enumerators.ItemTypes itemType);
	public static event ItemIconDelegate ItemIconSelected;

	ItemMenuDisplay menu;

	[SerializeField]
	Enumerators.ItemTypes type;
	[SerializeField]
	Texture myTexture;
	
	void Start () 
	{
		menu = transform.parent.parent.gameObject.GetComponent<ItemMenuDisplay>();
		GetComponent<Clickable>().OnClick += OnClick;
	}
	
	void OnClick()
	{
		transform.parent.renderer.material.mainTexture = myTexture;
		menu.SelectedCategory(gameObject, type);
		SelectionManager.Deselect();
		SelectionManager.selectElement(new SelectedObject(type));
		ItemIconSelected(type);
	}

	public Enumerators.ItemTypes GetItemType() { return type; }

	void OnDestroy()
	{
		GetComponent<Clickable>().OnClick -= OnClick;
	}
}
