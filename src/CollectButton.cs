/*
 * Forwards clicks on this object's Clickable to the City on its parent, which handles the
 * collection.
 */
using UnityEngine;

public class CollectButton : MonoBehaviour {

	Clickable clickable;
	City city;
	// Use this for initialization
	void Start () {
		city = transform.parent.gameObject.GetComponent<City>();
		clickable = this.GetComponent<Clickable>();
		if(clickable == null)
			Debug.LogError("Something went terribly wrong");
		clickable.OnClick += OnClick;
	}
	
	void OnClick()
	{
		city.clickedCollectButton();
	}
}
