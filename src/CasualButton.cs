using UnityEngine;

public class CasualButton : MonoBehaviour
{
	//event for selecting casual button, called when casual button is pressed. When the event is called other difficulty buttons listen for the event
	public delegate void onSelectedCasualDelegate ();
	public static event onSelectedCasualDelegate onSelectedCasual;

	// Use this for initialization
	void Start ()
	{
		GetComponent<Clickable> ().OnClick += OnClick;//listen for clickable event OnClick
		NormalButton.onSelectedNormal += OnSelectedOther;//listen for other difficulty buttons events
		HardButton.onSelectedHard += OnSelectedOther;
		renderer.enabled = false;//disable the highlight sprite
		StartButton.OnPressedStart += ResetEvents;//listen for starting button event
	}

	//remove all event listeners
	public void ResetEvents(){
		NormalButton.onSelectedNormal -= OnSelectedOther;
		HardButton.onSelectedHard -= OnSelectedOther;
		StartButton.OnPressedStart -= ResetEvents;
	}

	//the scene can be left without pressing start, so the listeners go with the object
	void OnDestroy ()
	{
		ResetEvents ();
	}
	
	void OnClick ()
	{
		renderer.enabled = true;//enable the highlight against this button
		onSelectedCasual();//pass event to other listeners
	}

	//when one of the other buttons have been pressed
	void OnSelectedOther ()
	{
		renderer.enabled = false;//hide highlight
	}
}
