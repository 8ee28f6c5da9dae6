using System;
using UnityEngine;

public class ObjectMovement : MonoBehaviour
{
	// Where the object will move to
	private Vector3 goalPosition;

	// The speed - serialize - editable in unity
	[SerializeField] private float speed = 10f;

	// For the movement of the object from point A to point B 
	private float lerpMoving;

	// Arrival Delegate
	public delegate void ArrivedAtPowerUpDelegate();
	public event ArrivedAtPowerUpDelegate OnArrival;

	bool initialized, goalReceived, arrived;

	// Definition of time
	private float lastTime;

	void Update ()
	{
		// Check if it has been initialized
		if(!initialized)
			Initializing();

		// Check distance between object's position to goal, and check if it has goalreceived = true and arrived = false
		if(Vector3.Distance(transform.position, goalPosition) > 0.4f && goalReceived && !arrived)
		{
			// Movement will be the time between previous frame to current frame 
			lerpMoving += Time.realtimeSinceStartup - lastTime;

			// Current time to be placed in lastTime
			lastTime = Time.realtimeSinceStartup;

			// MoveTowards function from unity 
			transform.position = Vector3.MoveTowards(transform.position, goalPosition, lerpMoving*speed);
		}
		else if(!arrived)
		{
			arrived = true;

			// When it has arrived, we invoke OnArrival
			OnArrival();
			Destroy(gameObject);
		}
	}

	// initializing
	private void Initializing()
	{
		initialized = true;
		lastTime = Time.realtimeSinceStartup;
	}

	// Set the goal to move to and pass it on to the RotationBehaviour
	public void SetGoal(Vector3 goal)
	{
		goalPosition = goal;
		GetComponent<RotationBehaviour>().SetGoal(goal);
		goalReceived = true;
	}
}
