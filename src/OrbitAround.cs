/*
 * Rotates the object while the left mouse button is held, using screen pixel positions as Euler
 * angles in degrees.
 */
using UnityEngine;

public class OrbitAround : MonoBehaviour
{
    private Vector3 oldPosition = Vector3.zero;
    private Vector3 startPosition = Vector3.zero;

	void Start ()
	{	
	}

	void Update ()
	{
        if (Input.GetMouseButtonDown(0))
        {
            startPosition = Input.mousePosition;
        }

        if(Input.GetMouseButtonUp(0))
        {
            oldPosition = Input.mousePosition;
        }

        if(Input.GetMouseButton(0))
        {
            // Pitch works out to the current mouse y. Yaw is twice the press x minus the current
            // x, so pressing at x 100 and dragging to 150 gives a yaw of 50.
            transform.rotation = Quaternion.Euler(new Vector3(startPosition.y+(Input.mousePosition.y-startPosition.y),startPosition.x-(Input.mousePosition.x-startPosition.x),0));
        }
	}
}
