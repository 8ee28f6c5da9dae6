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
	}
	
	void OnClick ()
	{
		onSelectedCasual();//pass event to other listeners
	}
}
