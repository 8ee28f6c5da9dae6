using UnityEngine;

public class HardButton : MonoBehaviour
{
	//event for selecting hard button, called when hard button is pressed. When the event is called other difficulty buttons listen for the event
	public delegate void onSelectedHardDelegate ();
	public static event onSelectedHardDelegate onSelectedHard;

	// Use this for initialization
	void Start ()
	{
		GetComponent<Clickable> ().OnClick += OnClick;//listen for clickable event OnClick

		CasualButton.onSelectedCasual += OnSelectedOther;//listen for other difficulty buttons events (called when other difficulty buttons have been pressed)
		NormalButton.onSelectedNormal += OnSelectedOther;//listen for other difficulty buttons events (called when other difficulty buttons have been pressed)

		renderer.enabled = false;//disable the highlight sprite

		StartButton.OnPressedStart += ResetEvents;//listen for starting button event
	}

	//remove all event listeners
	public void ResetEvents(){

		CasualButton.onSelectedCasual -= OnSelectedOther;
		NormalButton.onSelectedNormal-= OnSelectedOther;

		StartButton.OnPressedStart -= ResetEvents;
	}

	//the scene can be left without pressing start, so the listeners go with the object
	void OnDestroy ()
	{
		ResetEvents ();
	}

	//when this buttonn has been pressed
	void OnClick ()
	{
		renderer.enabled = true;//enable the highlight against this button
		onSelectedHard();//pass event on to other listeners
	}

	//when one of the other buttons have been pressed
	void OnSelectedOther ()
	{
		renderer.enabled = false;//hide highlight
	}
}
