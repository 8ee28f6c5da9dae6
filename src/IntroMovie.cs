/*
 * Plays the intro movie full screen only once per run, guarded by a static flag, then removes this
 * component.
 */
using UnityEngine;

public class IntroMovie : MonoBehaviour {

	static bool isPlayed = false;

	// Use this for initialization
	void Start () {
		if(isPlayed == false)
		{
			isPlayed = true;
			Handheld.PlayFullScreenMovie("SunTower intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		Destroy(this);
	}
}
