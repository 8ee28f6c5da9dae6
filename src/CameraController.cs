/*
 * Each frame, after other updates, places the main camera on an orbit around a point worked out
 * from the grid's cell dimensions and the serialized offsets, then aims it at that point. Start
 * must run first, because it finds the Grid-tagged object that every LateUpdate reads. The pitch
 * (y) is clamped to the serialized limits before the rotation is built. The orthographic size
 * follows the orbit distance.
 */
using UnityEngine;

/// <summary>
/// Camera Controller
/// attached to the main camera, Main Camera
/// controls some of the behaviour of the camera
/// making it viewable
/// </summary>
public class CameraController : MonoBehaviour {

	public float x=0f;
	public float y=90f;
	[SerializeField]
	private float xMaxLimit = 135f;
	[SerializeField]
	private float xMinLimit = 45.1f;

	public float distance = 4.0f;
	[SerializeField]
	private float offSetX;
	[SerializeField]
	private float offSetY;
	[SerializeField]
	private float offSetZ;
	private Grid grid;
	private Vector3 origPos;


	/// <summary>
	/// Controls the clamping of the camera from the minimum limit to the maximum limit
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="angle">Angle.</param>
	/// <param name="min">Minimum limit of the camera.</param>
	/// <param name="max">Max limit of the camera.</param>
	public static float ClampAngle(float angle, float min, float max) {
		// Wraps by one turn only when the angle is beyond ±360, then clamps it. For example, 400
		// becomes 40, and clamping to the default minimum of 45.1 gives 45.1.
		if (angle < -360f) {
			angle += 360f;
		}
		if (angle > 360f) {
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// initially finds the grid of the map and gets the position of the camera
	/// </summary>
	void Start () {
		grid = GameObject.FindGameObjectWithTag ("Grid").GetComponent<Grid> ();
		origPos = transform.position;
	}

	/// <summary>
	/// Positions and rotates the main camera around the centre of the grid
	/// after every frame
	/// </summary>
	void LateUpdate () {
		// y is the pitch, because it is the first Euler argument, so the fields named xMinLimit
		// and xMaxLimit bound y and not x.
		y = ClampAngle(y, xMinLimit, xMaxLimit);

		Quaternion rotation = Quaternion.Euler(y, x, 0);

		// Takes half the grid's cell count along each axis, less an offset. For example, 20
		// columns with offSetX 1 gives a width of 9.
		float width = (grid.GetCellGrid ().GetLength (0) * .5f) - offSetX;
		float height = (grid.GetCellGrid ().GetLength (1) * .5f) - offSetY;

		Vector3 lookAtPos = new Vector3 (width, height + offSetZ, offSetY + offSetZ);


		// Rotates the offset (0, distance, -distance) and adds it to the target. At the default y
		// of 90 and x of 0, (0, 4, -4) becomes (0, 4, 4) above the target.
		Vector3 negDist = new Vector3(0.0f, distance, -distance);
		Vector3 position = rotation * negDist + lookAtPos;
		
		if(first)
		{
			Camera.main.transform.position = origPos + position;
			first=false;
		}
		// The size is tied to distance, so changing distance zooms an orthographic camera as well
		// as moving it.
		Camera.main.orthographicSize = distance;
		

		Camera.main.transform.rotation = rotation;
		Camera.main.transform.position = position;
		// LookAt sets the final facing from the position and target, replacing the rotation set
		// two lines above.
		Camera.main.transform.LookAt (lookAtPos);
	}
	private bool first =true;
}
