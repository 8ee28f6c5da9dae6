/*
 * Flies the enemy in a straight line to the grid's end cell, at the speed read from Enemy in Start
 * or later set through SetMovementSpeed, and reports ReachedGoal once it is close enough.
 */
using UnityEngine;

public class EnemyFlyingMovement : EnemyMovementBase {

    private float movementSpeed;
    private Cell target;

    [SerializeField]
    private Vector2 targetDistanceRange = new Vector2(0.1f, 0.2f);

	void Start () {
        movementSpeed = gameObject.GetComponent<Enemy>().GetSpeed();
        target = GameObject.FindGameObjectWithTag("Grid").GetComponent<Grid>().GetEndCell();

        gameObject.transform.LookAt(target.transform);
	}
	
	void Update () {
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, target.gameObject.transform.position, Time.deltaTime * movementSpeed);

        // The arrival threshold is drawn again from targetDistanceRange every frame, and
        // ReachedGoal is called on each frame the enemy stays within it.
        if ((gameObject.transform.position - target.gameObject.transform.position).magnitude < Random.Range(targetDistanceRange.x, targetDistanceRange.y))
        {
            gameObject.GetComponent<Enemy>().ReachedGoal();
            return;
        }

	}

    public override float GetPathDistance()
    {
        // Returns the straight-line distance to the end cell, or MaxValue until Start has found
        // the target.
        return (target == null) ? float.MaxValue : (gameObject.transform.position - target.gameObject.transform.position).magnitude;
    }

    public override void SetMovementSpeed(float movementSpeed)
    {
        this.movementSpeed = movementSpeed;
    }
}
