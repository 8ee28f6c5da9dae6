/*
 * Buys a shop item chosen by this object's name when it is clicked, and flips its texture between
 * two images on each mouse press.
 */
using UnityEngine;

public class ItemSelect : MonoBehaviour {

	Shop shop;

	[SerializeField] Texture playTexture;
	[SerializeField] Texture pauseTexture;

	bool paused = false;

	// Use this for initialization
	void Start () {
		GetComponent<Clickable> ().OnClick += OnClickItem;
		shop = GameObject.FindGameObjectWithTag ("ShopManager").GetComponent<Shop> ();
	}

	/// <summary>
	/// Only these three exact names buy anything. Find yields null if the shop has no item with
	/// that name.
	/// </summary>
	void OnClickItem(){
		if (this.gameObject.name.Equals ("BombItem")) {
			shop.BuyItem(shop.GetItemsToBuy().Find(item => item.GetName() == "Bomb"));
		}
		
		if (this.gameObject.name.Equals ("FreezeItem")) {
			shop.BuyItem(shop.GetItemsToBuy().Find(item => item.GetName() == "Freeze"));
		}
		
		if (this.gameObject.name.Equals ("CrystalItem")) {
			shop.BuyItem(shop.GetItemsToBuy().Find(item => item.GetName() == "Crystal"));
		}
	}

	void OnMouseDown(){
		paused = !paused;
		// paused starts false, so the first press shows playTexture.
		if (paused) {
			renderer.material.mainTexture = playTexture;
		} 
		else {
			renderer.material.mainTexture = pauseTexture;
		}

	}



}
