/*
 * Base for usable items: a type that subclasses set in Awake, and a static event that itemUsed
 * raises only when someone has subscribed.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public delegate void itemEventHandler(Item item);
	public static event itemEventHandler onItemUsed;
	[HideInInspector]
	public Enumerators.ItemTypes type;
	
	public static void itemUsed(Item item) {
		if(onItemUsed != null) {
			onItemUsed(item);
		}
	}
}
