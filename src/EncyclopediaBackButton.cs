/*
 * Closes the encyclopedia panel on click by calling the scene's EncyclopediaGUI, which is found
 * once at start.
 */
using UnityEngine;

public class EncyclopediaBackButton : MonoBehaviour {

	EncyclopediaGUI manager;
	Clickable clickable;
	
	void Start () {
		manager = (EncyclopediaGUI) FindObjectOfType(typeof(EncyclopediaGUI));
		if(manager == null)
		{
			Debug.LogError("No encyclopedia manager found!");
		}
		
		clickable = GetComponent<Clickable>();
		clickable.OnClick += onClick;
	}
	
	void onClick()
	{
		manager.DeActivateCamera();
	}
}
