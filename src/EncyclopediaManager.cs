/*
 * Keeps one encyclopedia entry visible at a time, hiding the current one and showing whichever
 * item an encyclopedia button reports as selected.
 */
using UnityEngine;

public class EncyclopediaManager : MonoBehaviour {

	[SerializeField]
	private GameObject displayItem;
	
	void Start() {
		EncyclopediaButton.selectedItem += selectedItem;
		if(displayItem == null) {
			Debug.LogError("Set the initial displayed item");
		} else {
			displayItem.SetActive(true);
		}
	}
	void OnDestroy() {
		// The event is static, so this unsubscribe stops it calling a destroyed component.
		EncyclopediaButton.selectedItem -= selectedItem;
	}
	private void selectedItem(GameObject item) {
		displayItem.SetActive(false);
		displayItem = item;
		displayItem.SetActive(true); 
	}
}
