/*
 * Shows or hides the child named Encyclopedia under the camera tagged GUICamera: a click on this
 * object opens it, and DeActivateCamera closes it.
 */
using UnityEngine;

public class EncyclopediaGUI : MonoBehaviour {

	Rect windowRect;
	Rect encyclopediaButton;
	bool showMenu;
	
	Clickable clickable;

	[SerializeField]
	Camera useCam;
	
	// Use this for initialization
	void Start () {
		clickable = GetComponent<Clickable>();
		clickable.OnClick += OnClick;
		// Replaces any camera assigned in the inspector.
		useCam = GameObject.FindGameObjectWithTag("GUICamera").camera;
	}
	
	void OnClick()
	{
		useCam.transform.FindChild("Encyclopedia").gameObject.SetActive(true);
	}

	public void DeActivateCamera()
	{
		useCam.transform.FindChild("Encyclopedia").gameObject.SetActive(false);
	}
}
