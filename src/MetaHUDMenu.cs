/*
 * Slides the menu to endTransform and forwards GUI button clicks as its own event. A static flag
 * makes the slide wait for the intro only the first time the menu appears; later loads start it at
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MetaHUDMenu : MonoBehaviour {

	public delegate void MenuButtonWasClicked(string buttonName);
	public event MenuButtonWasClicked OnMenuButtonClick;
	
	[SerializeField]
	private Transform endTransform;
	
	private Transform thisTransform;
	
	[SerializeField]
	private float step = 0.1f;
	
	// The animation should only be played at game start. Since the menu is in the
	// main menu scene it tries to animate everytime loadmenu is played. so we stop
	// that by setting this state boolean
	private static bool isPlayed = false;
	
	void Start() {
		thisTransform = transform;
		
		GUIButton.OnClick += OnClick;

		if(!isPlayed) {
			GameSunIntro.OnIntroDone += ShowHud;
		} else {
			ShowHud();
		}
	}
	
	void OnClick(string buttonName) {
		OnMenuButtonClick(buttonName);
	}
	
	void OnDisable() {
		GUIButton.OnClick -= OnClick;
		GameSunIntro.OnIntroDone -= ShowHud;
	}
				
	void ShowHud() {
		isPlayed = true;
		StartCoroutine(animateHudCoroutine());
		// Unsubscribing here stops a later intro event from starting the slide again.
		GameSunIntro.OnIntroDone -= ShowHud;
	}
	
	public IEnumerator animateHudCoroutine() {
		while(thisTransform.position != endTransform.position) {
			// Moves step units per frame and lands exactly on the target, so with the default 0.1
			// a 0.25 gap takes three frames before the loop ends.
			thisTransform.position = Vector3.MoveTowards(thisTransform.position, endTransform.position, step);
			yield return null;
		}
	}
}
