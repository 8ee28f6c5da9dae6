/*
 * Base of the touch responders. Its Update reads Input.touches once a frame: a touch that begins
 * raises onTouchBegan3D with the object the main camera's ray hits and the touch's x, a touch that
 * ends raises onTouchEnded3D with its x. currTouch holds the touch's index while it raises.
 */
using UnityEngine;

public class TouchLogic : MonoBehaviour
{
	public delegate void TouchBegan3DDelegate(GameObject obj, float x);
	public delegate void TouchEnded3DDelegate(float x);

	public static event TouchBegan3DDelegate onTouchBegan3D;
	public static event TouchEnded3DDelegate onTouchEnded3D;

	public static int currTouch = 0;
	// 64 means no touch is watched.
	public int touch2Watch = 64;

	private static int lastFrame = -1;

	void Update()
	{
		// Every responder inherits this Update, but each touch raises its events once.
		if (lastFrame == Time.frameCount)
			return;
		lastFrame = Time.frameCount;

		Touch[] touches = Input.touches;
		for (int i = 0; i < touches.Length; i++)
		{
			currTouch = i;
			if (touches[i].phase == TouchPhase.Began)
			{
				RaycastHit hit;
				if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(touches[i].position), out hit) && onTouchBegan3D != null)
					onTouchBegan3D(hit.collider.gameObject, touches[i].position.x);
			}
			else if (touches[i].phase == TouchPhase.Ended && onTouchEnded3D != null)
			{
				onTouchEnded3D(touches[i].position.x);
			}
		}
	}
}
