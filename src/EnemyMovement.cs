using UnityEngine;
using System.Collections.Generic;

public class EnemyMovement : EnemyMovementBase {

    private PathFindingManager pathFindingManager;

    private Cell currentTarget;
    private Cell nextTarget;
    private float movementSpeed;
    private float targetDistanceAllowance;
    private int cellDistance;

    [SerializeField]
    private Vector2 targetDistanceRange = new Vector2(0.1f, 0.2f);

    void Awake()
    {
        pathFindingManager = GameObject.FindGameObjectWithTag("PathFindingManager").GetComponent<PathFindingManager>();
    }

    void Start()
    {
        
        movementSpeed = gameObject.GetComponent<Enemy>().GetSpeed();
        currentTarget = null;
        cellDistance = int.MaxValue;
        nextTarget = null;

        // This allows enemies to not wait until the last moment to head for the new point if it is really close.
        targetDistanceAllowance = Random.Range(targetDistanceRange.x, targetDistanceRange.y);
    }

	void OnEnable () {
        pathFindingManager.OnTowerPlacement += new PathFindingManager.OnTowerPlacementDelegate(FindNewRoute);
        pathFindingManager.UpdateEnemyMovement += new PathFindingManager.UpdateEnemyMovementDelegate(UpdateMovement);
	}

	void OnDisable ()
	{
        currentTarget = null;
        cellDistance = int.MaxValue;
        pathFindingManager.OnTowerPlacement -= new PathFindingManager.OnTowerPlacementDelegate(FindNewRoute);
        pathFindingManager.UpdateEnemyMovement -= new PathFindingManager.UpdateEnemyMovementDelegate(UpdateMovement);
	}

	void Update () {
        if (Input.GetKeyDown(KeyCode.L))
            Time.timeScale = 0.3f;

        if (currentTarget != null)
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, currentTarget.gameObject.transform.position, Time.deltaTime * movementSpeed);

            if ((gameObject.transform.position - currentTarget.gameObject.transform.position).magnitude < targetDistanceAllowance)
            {
                targetDistanceAllowance = Random.Range(targetDistanceRange.x, targetDistanceRange.y);

                // we detect that the end is reached by checking that current position equals the next.
                if (currentTarget.nextCell == currentTarget)
                {
                    gameObject.GetComponent<Enemy>().ReachedGoal();
                    // in case we reached the end remove these values so the enemy will keep killing the player once it reaches the end.
                    // NOTE: VERY IMPORTANT TO PREVENT LATE FRAME REGISTER FOR NEXT ENEMYTARGET
                    currentTarget = null;
                    cellDistance = int.MaxValue;
                    return;
                }


                currentTarget = currentTarget.nextCell;
                if (currentTarget != null)
                {
                    gameObject.transform.LookAt(currentTarget.transform);

                    // computed on the spot to save memory and computation power
                    // uses distance only which is reduntant, however solves the order of operations failure in tower placement.
                    SetCellDistance(currentTarget.GetPathDistance());
                }
            }

        }
        else
        {
            // FOR THE UPDATE TO HAPPEN PLEASE ADD THE ORDER OF THE ENEMIES HERE ONLY
            // THIS HAPPENS THE FIRST THEY SPAWN
            FindNewRoute(pathFindingManager.GetPathGrid(), pathFindingManager.GetStartCells());
            UpdateMovement();
        }

    }

    /// <summary>
    /// Finds a new route.
    /// </summary>
    /// <param name="startCells">The cells that start the two paths.</param>
    private void FindNewRoute(PathCell[,] pathGrid, List<Cell> startCells )
    {
        /* Check if we're at starting point */
        foreach (Cell cell in startCells)
        {
            // convert to int to remove the double imprecision
            if (Mathf.RoundToInt(gameObject.transform.position.x) == Mathf.RoundToInt(cell.gameObject.transform.position.x) &&
                    Mathf.RoundToInt(gameObject.transform.position.z) == Mathf.RoundToInt(cell.gameObject.transform.position.z))
            {
                nextTarget = cell.nextCell;
                return;
            }
        }

        Cell end = pathFindingManager.GetEndCell();
        if (Mathf.RoundToInt(gameObject.transform.position.x) == Mathf.RoundToInt(end.gameObject.transform.position.x) &&
                    Mathf.RoundToInt(gameObject.transform.position.z) == Mathf.RoundToInt(end.gameObject.transform.position.z))
        {
            nextTarget = end;
            return;
        }



        nextTarget = null;
        IndexCoordinate coord = null;

        // CHECK TO SEE IF THE ENEMY IS CURRENTLY ON A NON TOWER CELL. BUT THEY DO GET PLACED FOR SOME REASON ON TOP OF THEM
        // so far this is true for one enemy at a time only.
        if (currentTarget != null && currentTarget.GetTowerOnCell() == null)
        {
            // if the next is the goal then we went to far in the past
            if (currentTarget == end)
            {
                nextTarget = end;
                return;
            }
            // make the coordinates from the currenttarget index
            coord = new IndexCoordinate(currentTarget.GetGridIndex().x, currentTarget.GetGridIndex().y);

            // we need to use the cells. to calculate using the cell values we need the cell table for easy transformation.
            nextTarget = pathFindingManager.GetCells()[coord.x, coord.y];
        }
        else if (Mathf.RoundToInt(gameObject.transform.position.x) < pathFindingManager.GetPathGrid().GetLength(0)) /* Check if outside of pathGrid, just in case. should not happen*/
        {
            if (Mathf.RoundToInt(transform.position.z) < pathFindingManager.GetPathGrid().GetLength(1)) /* Check if outside of pathGrid, just in case. should not happen*/
            {
                coord = new IndexCoordinate(Mathf.RoundToInt(gameObject.transform.position.x), Mathf.RoundToInt(gameObject.transform.position.z));
                nextTarget = pathFindingManager.GetCells()[coord.x, coord.y];
            }
        }

        /* Couldn't move in any direction, tower placement apparently is failed. */
        if (nextTarget == null || pathGrid[coord.x, coord.y].nextCell == null) // this should not happen because cant place a tower in the way of path already...
        {
            pathFindingManager.setTowerPlacementFailed();
            return;
        }


    }

    private void UpdateMovement()
    {
        if (nextTarget == null)
            return;

        currentTarget = nextTarget;
        cellDistance = currentTarget.GetPathDistance();
        gameObject.transform.LookAt(currentTarget.transform);
    }

    public override void SetMovementSpeed(float movementSpeed)
    {
        this.movementSpeed = movementSpeed;
    }

    private void SetCellDistance(int cellDistance)
    {
        this.cellDistance = cellDistance;
    }

    public override float GetPathDistance()
    {
        return (currentTarget == null) ?  float.MaxValue : cellDistance + (currentTarget.gameObject.transform.position - gameObject.transform.position).magnitude;
    }

}
