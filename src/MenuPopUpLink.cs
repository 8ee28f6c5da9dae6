using UnityEngine;

public class MenuPopUpLink : MonoBehaviour
{
	private GameObject menuPopUp;

	// Take the popup menu written in unity an implement it here.
	void Awake()
	{
		Transform popUpMenu = transform.FindChild("MenuPopUp");

		if(popUpMenu == null)
			Debug.Log("No object found");

		menuPopUp = popUpMenu.gameObject;
	}

	// return the popup menu
	public GameObject GetMenuPopUp()
	{
		return menuPopUp;
	}
}
