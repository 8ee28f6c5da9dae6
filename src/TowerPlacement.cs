using UnityEngine;
using System.Collections.Generic;

// This class is used to determine whether a tower placement is possible on a cell.
public class TowerPlacement : MonoBehaviour {

	private Cell[,] cells;
	private Grid grid;
	private TowerPool pool;

	private bool[,] adjacentTowerGrid;

	// Use this for initialization
	void Start ()
	{
		cells = GetComponent<Grid>().GetCellGrid();
		grid = GetComponent<Grid>();
		pool = GetComponent<TowerPool>();
	}
	
	/* - Simulate merge dynamics from TowerMerge.NotifyNewTower()
	 * - Method returns True if tower can be placed on the chosen cell, also when a merge caused by the placement keeps the path open
	 * - Method returns False if chosen cell is already taken, no tower is chosen (an item, or nothing), or tower placement would block the enemy path.
	 */
	public bool CheckPlacement(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level, IndexCoordinate gridIndex, bool hover)
	{
		if(cells[gridIndex.x, gridIndex.y].GetTowerOnCell() == null && type != Enumerators.TowerTypes.NONE && SelectionManager.GetSelectedTower().GetTowerType() != Enumerators.TowerTypes.DESTROY_TOWER)
		{
			// Lets not place crystal towers in path finding checks
			if (!hover || SelectionManager.GetSelectedItem() != Enumerators.ItemTypes.CRYSTAL)
			{
				Tower newly = pool.searchThroughTheAvailableTowerList(type, level, false);
				TowerMerge merger = cells[gridIndex.x, gridIndex.y].GetMerger();
				
				// Assign tower temporarily to get the next level upgrade
				cells[gridIndex.x, gridIndex.y].SetTower(newly);
				
				adjacentTowerGrid = new bool[cells.GetLength(0), cells.GetLength(1)];
				// Check which indexes are adjacent to the selected cell with the same type of tower.
				adjacentTowerGrid = merger.GetAdjacentIndexes(gridIndex.x, gridIndex.y, adjacentTowerGrid);

				// Transfer an adjacent tower area grid into list for easier access
				List<IndexCoordinate> chosenTowers = new List<IndexCoordinate>();

				for(int i = 0; i < cells.GetLength(0); i++)
				{
					for(int j = 0; j < cells.GetLength(1); j++)
					{
						if (adjacentTowerGrid[i,j]) chosenTowers.Add(new IndexCoordinate(i,j));
					}
				}

				if(chosenTowers.Count >= 3 && cells[gridIndex.x, gridIndex.y].GetTowerOnCell().GetNextLevel() != null)
				{
					Dictionary<IndexCoordinate, Tower> currentTowersOnCell = new Dictionary<IndexCoordinate, Tower>();
					foreach(IndexCoordinate index in chosenTowers)
					{
						if(index.x == gridIndex.x && index.y == gridIndex.y)
						{
							continue;
						}
						currentTowersOnCell.Add(index, cells[index.x, index.y].GetTowerOnCell());
						cells[index.x, index.y].SetTower(null);
					}

					if(cells[gridIndex.x, gridIndex.y].GetPathFindingManager().CheckTowerPlacement(cells, grid.GetStartCells(), grid.GetEndCell(), false))
					{
						putBack(currentTowersOnCell);
						cells[gridIndex.x, gridIndex.y].RemoveTower();
						return true;
					}else{
						cells[gridIndex.x, gridIndex.y].RemoveTower();
						if(CheckPlacement(type, level+1, gridIndex, hover))
						{
							putBack(currentTowersOnCell);
							cells[gridIndex.x, gridIndex.y].RemoveTower();
							return true;
						}else{
							putBack(currentTowersOnCell);
							cells[gridIndex.x, gridIndex.y].RemoveTower();
							return false;
						}
					}
				}else{  // Else return normal check
					if(cells[gridIndex.x, gridIndex.y].GetPathFindingManager().CheckTowerPlacement(cells, grid.GetStartCells(), grid.GetEndCell(), false))
					{
						cells[gridIndex.x, gridIndex.y].RemoveTower();
						return true;
					}else{
						cells[gridIndex.x, gridIndex.y].RemoveTower();
						return false;
					}
				}
			}
		}
		return false;
	}

	void putBack(Dictionary<IndexCoordinate, Tower> currentTowersOnCell)
	{
		foreach(IndexCoordinate index in currentTowersOnCell.Keys)
		{
			cells[index.x, index.y].SetTower(currentTowersOnCell[index]);
		}
	}
}
