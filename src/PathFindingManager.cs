/*
 * A breadth-first search from the end cell computes, for every grid cell, the step count and next
 * cell on the shortest route to the end. Towers block cells. A placement is accepted when every
 * start cell can still reach the end and no OnTowerPlacement listener calls
 * setTowerPlacementFailed. Accepted results are copied into the cells, enemies are told to update
 * their movement, and PathShow redraws the route.
 */
using UnityEngine;
using System.Collections.Generic;

public struct PathCell
{
	/// <summary>
	/// Steps to the end cell; nextCell is the neighbour one step closer.
	/// </summary>
	public int pathDistance;
	public Cell nextCell;

	public PathCell (int pathDistance, Cell nextCell)
	{
		this.pathDistance = pathDistance;
		this.nextCell = nextCell;
	}
}

public class PathFindingManager : MonoBehaviour
{
	public delegate void OnTowerPlacementDelegate (PathCell[,] pathGrid, List<Cell> startCells);

	public delegate void UpdateEnemyMovementDelegate ();

	public event OnTowerPlacementDelegate OnTowerPlacement;

	public event UpdateEnemyMovementDelegate UpdateEnemyMovement;

	Cell[,] cells;
	List<Cell> startCells = new List<Cell> ();
	Cell endCell;
	PathCell[,] pathGrid;
	List<Cell> pathCellQueue = new List<Cell> ();
	bool isPaused;
	Vector2 gridSize;
	MenuManager menuManager;

	PathShow pathShow;

	void Start ()
	{
		Grid grid = GameObject.FindGameObjectWithTag ("Grid").GetComponent<Grid> ();
		gridSize = new Vector2 (grid.GetWidth (), grid.GetHeight ());
		pathGrid = new PathCell[(int)gridSize.x, (int)gridSize.y];
		
		pathShow = GetComponent<PathShow> ();
		cells = grid.GetCellGrid ();
		startCells = grid.GetStartCells ();
		endCell = grid.GetEndCell ();
		
		CalculateNextGridPaths (cells, startCells, endCell, true);
		
		pathShow.SetCells (startCells, endCell);
		pathShow.SetActiveParts (true);
	}

	void OnDisable ()
	{
		if (menuManager != null) {
			menuManager.onPause -= OnPause;
			menuManager.onResume -= OnResume;
		}
	}

	void OnPause ()
	{
		isPaused = true;
	}

	void OnResume ()
	{
		isPaused = false;
	}

	bool towerPlacementFailed;

	/// <summary>
	/// Runs a trial search first without touching the cells, lets listeners inspect the trial
	/// pathGrid and veto it, and only then recomputes with modifyPath to commit.
	/// </summary>
	public bool CheckTowerPlacement (Cell[,] cells, List<Cell> startCells, Cell endCell, bool modifyPath)
	{
		// Reset before listeners run, since they report failure synchronously through
		// setTowerPlacementFailed.
		towerPlacementFailed = false;

		if (!CalculateNextGridPaths (cells, startCells, endCell, false)) {
			return false;
		}

		if (OnTowerPlacement != null) {
			OnTowerPlacement (pathGrid, this.startCells);
		}
		
		if (towerPlacementFailed) {
			return false;
		}
		
		if (modifyPath) {
			CalculateNextGridPaths (cells, startCells, endCell, true);
			if (UpdateEnemyMovement != null) {
				UpdateEnemyMovement ();
			}
			
			pathShow.SetCells (this.startCells, this.endCell);
		}
		
		return true;
	}

	public void TowerRemoved (Cell cell)
	{
		// Puts the cell back into the grid at its index before the route is recomputed around it.
		cells [cell.GetGridIndex ().x, cell.GetGridIndex ().y] = cell;

		CalculateNextGridPaths (cells, startCells, endCell, true);
		
		pathShow.SetCells (startCells, endCell);
	}

	public void setTowerPlacementFailed ()
	{
		towerPlacementFailed = true;
	}

	public void SetMenuManager (MenuManager menuManager)
	{
		this.menuManager = menuManager;
		this.menuManager.onPause += OnPause;
		this.menuManager.onResume += OnResume;
	}

	/// <summary>
	/// Free cells start at int.MaxValue so any found distance replaces them. Tower cells start at
	/// int.MinValue, which is never greater than a distance plus one, so the search never enters
	/// them.
	/// </summary>
	void InitializePathGrid ()
	{
		for (int i = 0; i < cells.GetLength (0); i++) {
			for (int j = 0; j < cells.GetLength (1); j++) {
				pathGrid [i, j] = new PathCell (
					cells [i, j].GetTowerOnCell () == null ? int.MaxValue : int.MinValue, cells [i, j]);
				pathGrid [i, j].nextCell = null;
			}
		}
	}

	bool CalculateNextGridPaths (Cell[,] cells, List<Cell> startCells, Cell endCell, bool modifyPath)
	{
		InitializePathGrid ();
		pathCellQueue.Clear ();
		
		pathCellQueue.Add (endCell);
		
		// The end cell is processed with distance 0 and removed, so its neighbours get 1, theirs
		// 2, and so on.
		CalculateNeighbourPath (pathCellQueue [0], 0);
		
		while (pathCellQueue.Count != 0) {
			// pathGrid is indexed by a cell's truncated world x and z, so cell positions must line
			// up with grid indices.
			Vector2 queueEntry = new Vector2 (pathCellQueue [0].gameObject.transform.position.x, pathCellQueue [0].gameObject.transform.position.z);

			CalculateNeighbourPath (pathCellQueue [0], pathGrid [(int)queueEntry.x, (int)queueEntry.y].pathDistance);
		}

		// A start cell counts as reachable when the cell it points at has been given a nextCell;
		// otherwise the search fails.
		foreach (Cell startCell in startCells) {
			if (pathGrid [startCell.nextCell.GetGridIndex ().x,
			startCell.nextCell.GetGridIndex ().y].nextCell == null) {
				return false;
			}
		}
		
		if (modifyPath) {
			for (int i = 0; i < cells.GetLength (0); i++) {
				for (int j = 0; j < cells.GetLength (1); j++) {
					this.cells [i, j].nextCell = pathGrid [i, j].nextCell;
					this.cells [i, j].SetPathDistance (pathGrid [i, j].pathDistance);
				}
			}
		}
		
		return true;
	}

	void CalculateNeighbourPath (Cell currentCell, int currentPathDistance)
	{
		foreach (Cell cell in currentCell.GetNeighbours()) {
			if (cell == null || !cell.GetIsMoveable()) {
				continue;
			}
			
			Vector2 path = new Vector2 (cell.gameObject.transform.position.x, cell.gameObject.transform.position.z);

			if (pathGrid [(int)path.x, (int)path.y].pathDistance > currentPathDistance + 1) {
				pathGrid [(int)path.x, (int)path.y].pathDistance = currentPathDistance + 1;
				pathGrid [(int)path.x, (int)path.y].nextCell = currentCell;
				pathCellQueue.Add (cell);
			}
		}
		
		// Removing from the front keeps the list first-in first-out, which makes the distances
		// shortest step counts.
		pathCellQueue.RemoveAt (0);
	}

	public Cell[,] GetCells ()
	{
		if (cells == null) {
			cells = (GameObject.FindGameObjectWithTag ("Grid").GetComponent<Grid> ()).GetCellGrid ();
		}
		return cells;
	}

	public PathCell[,] GetPathGrid ()
	{
		return pathGrid;
	}

	public List<Cell> GetAllCells ()
	{
		List<Cell> allCells = new List<Cell> ();
		
		foreach (Cell cell in cells) {
			allCells.Add (cell);
		}
		
		allCells.AddRange (startCells);
		
		allCells.Add (endCell);
		
		return allCells;
	}

	public List<Cell> GetStartCells ()
	{
		return startCells;
	}

	public Cell GetEndCell ()
	{
		return endCell;
	}
}
