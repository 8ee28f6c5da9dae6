/*
 * Toggles a clickable object's pressed state on mouse release, swaps its texture to match, and
 * broadcasts the object's name through a static event that every instance subscribes to in Start.
 * Each instance's ButtonClick reacts only to the Play and Pause names, so clicking one un-presses
 * the other. Play starts pressed, and Play and Pause ignore clicks while already pressed. A
 * TowerPowerUp click also hands a new selection to SelectionManager.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {

	[SerializeField]
	private Enumerators.ItemTypes itemType;
	[SerializeField]
	private Texture notPressed_text;
	[SerializeField]
	private Texture pressed_text;

	public delegate void OnClickDelegate(string buttonName);
	/// <summary>
	/// Static, so one click reaches every subscribed GUIButton, including the sender itself.
	/// </summary>
	public static event OnClickDelegate OnClick;
	
	// Use this for initialization
	void Start () {
		//subscribe void on click
		OnClick += ButtonClick;
		//if this is the "play" button -> it's AlreadyPressed, so set pressed to true
		if(this.gameObject.name == "Play")
			pressed = true;
	}

	//Is the button clicked?
	private bool pressed;

	
	void OnMouseOver () {
		if (Input.GetMouseButtonUp(0))  {	// if mouse button is clicked
			//We don't want to change anything if buttons are the same
			//play is "clickon", so if play is the current object return
			if(this.gameObject.name == "Play" || this.gameObject.name == "Pause") {
				// Without this, clicking the active one would unpress it and leave neither Play
				// nor Pause pressed.
				if(pressed) return;
			}
			
			
			pressed = !pressed; 	//opposite
			if (!pressed) {
				if(notPressed_text) {
					renderer.material.mainTexture = notPressed_text; //set texture
				}
			}
			//else if it's pressed
			else {
				if(pressed_text) {
					renderer.material.mainTexture = pressed_text; //set texture
				}
			}
			
			// The selection is made on every click, whether this click toggled the button on or
			// off.
			if(gameObject.name == "TowerPowerUp") {
				SelectionManager.selectElement(new SelectedObject(Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF));
			}	
			
			//call OnClick with the gameObject name
			if(OnClick != null) OnClick(this.gameObject.name);
			
		}
	}
	
	
	
	//Method which gets called on every button click
	private void ButtonClick(string name)
	{
		// Only the other member of the pair reacts; the clicked button already set its own state
		// in OnMouseOver.
		if(name == "Play" && this.gameObject.name == "Pause") {
			if(pressed) {
				pressed = !pressed; 	//opposite
				if(notPressed_text) {
					renderer.material.mainTexture = notPressed_text; //set texture
				}
			}
		}
		else if (name == "Pause" && this.gameObject.name == "Play") {
			if(pressed) {
				pressed = !pressed; 	//opposite
				if(notPressed_text) {
					renderer.material.mainTexture = notPressed_text; //set texture
				}
			}
			else if (!pressed) {
				pressed = !pressed; 	//opposite
				if(pressed_text) {
					renderer.material.mainTexture = pressed_text; //set texture
				}
			}
		}
		
		
	}
	
	//unsubscribe event if we have nothing else to do..
	private void OnDisable()
	{
		OnClick -= ButtonClick;
	}
	
	/// <summary>
	/// Sets the pressed and chages button apperance if needed
	/// </summary>
	/// <param name="isPressed">If set to <c>true</c> is pressed.</param>
	public void SetPressed(bool isPressed) {
		// Sets the state directly without raising OnClick, so the partner button is not updated.
		pressed = isPressed;
		if(pressed && pressed_text != null)
			renderer.material.mainTexture = pressed_text;
		else if(!pressed && notPressed_text != null)
			renderer.material.mainTexture = notPressed_text;
	}

}
