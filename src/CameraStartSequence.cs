/*
 * Turns the main camera to a fixed view. If the start sequence listener reports it already ran,
 * the camera snaps there and the script disables itself. Otherwise the first click raises the
 * static event, and each later frame eases the angles toward the target by deltaTime times speed.
 */
using UnityEngine;

public class CameraStartSequence : MonoBehaviour 
{
	public delegate void usedStartSequenceDelegate();
	public static event usedStartSequenceDelegate usedStartSequence;

	bool pressStart;
	bool used;
	public float speed = 4;

	StartSequenceListener start;

	void Start()
	{
		start = (StartSequenceListener)FindObjectOfType(typeof(StartSequenceListener));
		used = start.GetStarted();
	}

	void Update()
	{
		if(used)
		{
			Camera.main.transform.eulerAngles = new Vector3(53.25733f,84.08148f,355.25f); 
			this.enabled = false;
		}
		else
		{
			if (pressStart)
			{
					Camera.main.transform.eulerAngles = Vector3.Lerp (
						Camera.main.transform.eulerAngles, 
						new Vector3(53.25733f,84.08148f,355.25f), 
						Time.deltaTime*speed);
			}

			if(!pressStart && Input.GetMouseButtonDown(0))
			{
				pressStart = true;
				usedStartSequence();
			}
		}
	}
}
