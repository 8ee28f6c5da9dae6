/*
 * Once SetGoal is called, spins the object every frame about the axis toward the goal, by speed
 * times frame time.
 */
using UnityEngine;

public class RotationBehaviour : MonoBehaviour 
{
    private Vector3 goal;
    private Vector3 direction;
    private bool goalSet;
    [SerializeField] private float speed;
	
	// Update is called once per frame
	void Update () 
    {
        if(goalSet)
        {
            transform.RotateAround(direction, speed*Time.deltaTime);
        }	
	}

    public void SetGoal(Vector3 goal)
    {
        this.goal = goal;
        goalSet = true;
        // The axis is fixed here and is not recomputed if the object moves.
        direction = goal - transform.position;
    }
}
