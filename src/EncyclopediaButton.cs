/*
 * Announces its serialized item through a static event whenever this object is clicked.
 */
using UnityEngine;

public class EncyclopediaButton : MonoBehaviour {

	[SerializeField]
	GameObject item;
	
	public delegate void selectedItemDelegate(GameObject item);
	public static event selectedItemDelegate selectedItem;
	
	Clickable clickable;
	
	void Start () {
		clickable = GetComponent<Clickable>();
		clickable.OnClick += onClick;
	}
	
	void onClick()
	{
		selectedItem.Invoke(item);
	}
}
