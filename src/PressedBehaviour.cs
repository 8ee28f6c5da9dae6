using UnityEngine;

// This is when you press and you mouse is still up and stuff
public class PressedBehaviour : MonoBehaviour {
	
	private Vector3 myScale;
	private bool pressed;
	// Use this for initialization
	void Start ()
	{
		myScale = transform.localScale;
	}

 	void OnMouseDown() 
	{
		transform.localScale = myScale * 0.9f;
		pressed = true;
	}

	void OnMouseUp()
	{
		transform.localScale = myScale;
		pressed = false;
	}

	// Click
	void Update()
	{
		if(pressed && (Input.GetMouseButtonUp(0)))
		{
			transform.localScale = myScale;
			pressed = false;
		}
	}
}
