/*
 * Pauses and resumes the game by setting Time.timeScale and raising onPause or onResume.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public delegate void pauseEverything ();

	public delegate void startAgain ();

	public event pauseEverything onPause;

	public event startAgain onResume;

	float speedToResumeWith = 1;

	public void pressedPause ()
	{
		// With no subscribers the call does nothing, timeScale included.
		if (onPause != null) {
			Time.timeScale = 0;
			onPause ();
		}
	}

	public void resumeAfterPause ()
	{
		if (onResume != null) {
			Time.timeScale = speedToResumeWith;
			onResume ();
		}
	}

	public void resumeWithSpeed (float speedToResumeWith)
	{
		Debug.Log ("resume with " + speedToResumeWith);
		// Only stored; applied at the next resumeAfterPause.
		this.speedToResumeWith = speedToResumeWith;
	}
}
