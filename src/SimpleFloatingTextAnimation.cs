/*
 * Bobs the object up and down between its starting position and a point maxDistance units above
 * it, moving speed units per frame.
 */
using UnityEngine;

public class SimpleFloatingTextAnimation : MonoBehaviour
{
	private Transform thisTransform;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 endPositionTemp;

	public float speed = 0.05f;

	public float maxDistance = 2;

	private bool floatingUP = true;
	
	// Use this for initialization
	void Start () 
	{
		this.thisTransform = this.transform;
		this.endPosition = this.thisTransform.position;
		this.startPosition = this.thisTransform.position;
		this.endPosition.y = this.endPosition.y + this.maxDistance;

		this.endPositionTemp = this.endPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.thisTransform.position = Vector3.MoveTowards (this.thisTransform.position, this.endPositionTemp, this.speed);

		if(floatingUP)
		{
			// MoveTowards lands exactly on its target, so this equality test does fire; on arrival
			// the target swaps and the direction flag flips.
			if(this.thisTransform.position == this.endPositionTemp)
			{
				this.endPositionTemp = this.startPosition;
				this.floatingUP = false;
			}
		}
		else
		{
			if(this.thisTransform.position == this.endPositionTemp)
			{
				this.endPositionTemp = this.endPosition;
				this.floatingUP = true;
			}
		}
	}

}
