using UnityEngine;
using System;
using System.Collections.Generic;

public class TowerMerge : MonoBehaviour {

	private bool[,] adjacentTowerGrid;   // A temporary grid of bools to determine that adjacent tower area
	private Grid grid;
	private Cell[,] cells;
	private TowerPool towerPool;
	private ScoreManager scoreManager;
	private GameObject crystalExplosion;
	private int crystalCount = 0;

	public delegate void onTowerChanged(Tower tower);
	public static event onTowerChanged onTowerSold;
	public static event onTowerChanged onTowerBought;
	public static event onTowerChanged OnTowerPlaced;
	public static event onTowerChanged OnTowerRemoved;

	public struct TowerCountStruct
	{
		public Enumerators.TowerTypes type;
		public Enumerators.UpgradeLevels level;
		public int count;
		public int indexInArray;
	}

	public delegate void onUpgrade(IndexCoordinate index);
	public event onUpgrade towerUpgraded;

	public delegate void towerAudioDelegate(Vector3 position);
	public static event towerAudioDelegate TowerBuildFailed;
	public static event towerAudioDelegate OnCrystalTowerBuilt;
	
	// Use this for initialization
	void Start () {
		scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		grid = GetComponent<Grid>();
		towerPool = GetComponent<TowerPool>();
		cells = grid.GetCellGrid();
	}

	public bool NotifyNewTower(IndexCoordinate selectedCellIndex, float finalAnimationSpeed)
	{
		int x = selectedCellIndex.x;
		int y = selectedCellIndex.y;

		adjacentTowerGrid = new bool[cells.GetLength(0), cells.GetLength(1)];
		adjacentTowerGrid[x,y] = true;
		// Check which indexes are adjacent to the selected cell with the same type of tower.
		adjacentTowerGrid = GetAdjacentIndexes(x, y, adjacentTowerGrid);
		
		// Transfer an adjacent tower area grid into list for easier access
		List<IndexCoordinate> chosenTowers = new List<IndexCoordinate>();
		for(int i = 0; i < cells.GetLength(0); i++)
		{
			for(int j = 0; j < cells.GetLength(1); j++)
			{
				if (adjacentTowerGrid[i,j]) chosenTowers.Add(new IndexCoordinate(i,j));
			}
		}

		// Check if there is adjacent towers more than two,
		// and upgraded version of selected tower is available
		if (chosenTowers.Count >= 3 && cells[x,y].GetTowerOnCell().GetNextLevel() != null)
		{
			// Assign next level tower
			Tower upgradedTower = cells[x,y].GetTowerOnCell().GetNextLevel();
			Dictionary<IndexCoordinate, Tower> removeTowers = new Dictionary<IndexCoordinate, Tower>();
			// Remove tower from the grid for path finding check
			foreach(IndexCoordinate removeIndex in chosenTowers)
			{
				// Skip the destination cell
				if(removeIndex.x == x && removeIndex.y == y)
				{
					continue;
				}
				removeTowers.Add(removeIndex, cells[removeIndex.x, removeIndex.y].GetTowerOnCell());
				cells[removeIndex.x, removeIndex.y].RemoveTowerForMerge(cells[x,y].transform);
			}
			// Check valid path with new grid
			cells[x,y].GetPathFindingManager().CheckTowerPlacement(cells, grid.GetStartCells(), grid.GetEndCell(), true);
            CheckPlayerGold(x, y);
			// If animation speed of existing towers if less than 1, don't use 1 for the increment
			if(finalAnimationSpeed == 0)
			{
				finalAnimationSpeed = cells[x,y].GetTowerOnCell().GetAnimationSpeed() + 1;
			}else{
				finalAnimationSpeed = finalAnimationSpeed + 1;
			}
			// Remove previous tower to upgrade
			cells[x,y].RemoveTower();
			
			towerUpgraded(selectedCellIndex);

			// If more than three adjacent towers, there will have particle effect object to tell that
			if(chosenTowers.Count > 3)
			{
				// Place next level tower to the cell
				cells[x,y].placeUpgradedTower(upgradedTower, finalAnimationSpeed, true);
			}else{
				cells[x,y].placeUpgradedTower(upgradedTower, finalAnimationSpeed, false);
			}
			
			// Remove tower objects that were assigned for path finding
			foreach(Tower removeTower in removeTowers.Values)
			{
				OnTowerRemoved(removeTower);
			}
			return true;
		}
		cells[x,y].GetPathFindingManager().CheckTowerPlacement(cells, grid.GetStartCells(), grid.GetEndCell(), true);
		CheckPlayerGold(x, y);
		OnTowerPlaced(cells[x,y].GetTowerOnCell());
		return true;
	}

	// CrystalMerge functions differently than the normal merge.
	// By placing a crystal it will disregard the Level and Type of all adjacent Towers,
	// and merge them all to one Tower of the next level
	public bool CrystalMerge(IndexCoordinate selectedCellIndex)
	{
		int x = selectedCellIndex.x;
		int y = selectedCellIndex.y;

		adjacentTowerGrid = new bool[cells.GetLength(0), cells.GetLength(1)];
		GetAdjacentIndexesForCrystal(x, y);

		// Transfer an adjacent tower area grid into list for easier access
		List<IndexCoordinate> chosenTowers = new List<IndexCoordinate>();
		for (int i = 0; i < cells.GetLength(0); i++)
		{
			for (int j = 0; j < cells.GetLength(1); j++)
			{
				if (adjacentTowerGrid[i, j])
				{
					chosenTowers.Add(new IndexCoordinate(i, j));
				}
			}
		}

		// Create a list of all State's that is in the area and count them
		List<TowerCountStruct> towerCountList = new List<TowerCountStruct>();
		for (int index = 0; index < chosenTowers.Count; index++)
		{
			Tower currentTower = cells[chosenTowers[index].x, chosenTowers[index].y].GetTowerOnCell();
			bool found = false;

			for(int sIndex = 0; sIndex < towerCountList.Count; sIndex++)
			{
				if(currentTower.GetTowerLevel() == towerCountList[sIndex].level)
				{
					if (currentTower.GetTowerType() == towerCountList[sIndex].type && currentTower.GetNextLevel() != null)
					{
						TowerCountStruct tmp = towerCountList[sIndex];
						tmp.count++;
						towerCountList[sIndex] = tmp;
						found = true;
						break;
					}
				}
			}

			if (!found)
			{
				TowerCountStruct tmp = new TowerCountStruct();
				tmp.type = currentTower.GetTowerType();
				tmp.level = currentTower.GetTowerLevel();
				tmp.indexInArray = index;
				towerCountList.Add(tmp);
			}
		}

		// Determine the 'highest' Level, Remove all duplicate objects & objects that have no Next Level (Already maxed)
		Enumerators.UpgradeLevels mostOccuringState = Enumerators.UpgradeLevels.LEVEL_ONE;
		if (chosenTowers.Count >= 2) // Whenever there is not enough Towers, skip testing to save processing time
		{
			for (int stateIndex = 0; stateIndex < towerCountList.Count; stateIndex++)
			{
				if (towerCountList[stateIndex].count == 0) // Remove duplicate tag-alongs
				{
					chosenTowers.RemoveAt(towerCountList[stateIndex].indexInArray);
					for (int subStateIndex = 0; subStateIndex < towerCountList.Count; subStateIndex++)
					{
						TowerCountStruct tmp = towerCountList[subStateIndex];
						tmp.indexInArray--;
						towerCountList[subStateIndex] = tmp;
					}
				}
				else if (towerCountList[stateIndex].level > mostOccuringState) // Save highest State
				{
					mostOccuringState = towerCountList[stateIndex].level;
				}
			}
		}
		else
		{
			return false; // If not enough towers: Cancel
		}

		// Remove towers in the chosenTowers array if they are not of state: mostOccuringState
		if (chosenTowers.Count >= 2)
		{
			for (int towerIndex = 0; towerIndex < chosenTowers.Count; towerIndex++)
			{
				if (cells[chosenTowers[towerIndex].x, chosenTowers[towerIndex].y].GetTowerOnCell().GetTowerLevel() < mostOccuringState
				    || cells[chosenTowers[towerIndex].x, chosenTowers[towerIndex].y].GetTowerOnCell().GetNextLevel() == null)
				{
					chosenTowers.RemoveAt(towerIndex);
					towerIndex--;
				}
			}
		}
		else
		{
			return false; // If not enough towers: Cancel
		}

		// Determine the type of the level
		Enumerators.TowerTypes maxState = Enumerators.TowerTypes.STATUS;
		while (chosenTowers.Count > 2)
		{
			bool found = true;
			Enumerators.TowerTypes currentType = cells[chosenTowers[0].x, chosenTowers[0].y].GetTowerOnCell().GetTowerType();

			// Test match
			for (int towerIndex = 1; towerIndex < chosenTowers.Count; towerIndex++)
			{
				if ( cells[chosenTowers[towerIndex].x, chosenTowers[towerIndex].y].GetTowerOnCell().GetTowerType() != currentType)
				{
					found = false;
					break;
				}
			}
			if (found)
			{
				break;
			}

			// Remove all that are of state maxState
			for (int towerIndex = 0; towerIndex < chosenTowers.Count; towerIndex++)
			{
				if ( cells[chosenTowers[towerIndex].x, chosenTowers[towerIndex].y].GetTowerOnCell().GetTowerType() == maxState)
				{
					{
						chosenTowers.RemoveAt(towerIndex);
						towerIndex--;
					}
				}
			}
			maxState--;
			if ((int)maxState < 1) // Incase Error break loop
			{
				break;
			}
		}

		// Now that the highest state and level is determined
		// Do the upgrade of the grid that is directly clicked on
		// And destroy the ones that are unused
		
		if (chosenTowers.Count >= 2)
		{
			Tower upgradedTower = cells[chosenTowers[0].x, chosenTowers[0].y].GetTowerOnCell().GetNextLevel();
			if (upgradedTower == null)
			{
				return false;
			}
			Dictionary<IndexCoordinate, Tower> removedTowers = new Dictionary<IndexCoordinate, Tower>();

			// Remove tower from the grid for path finding check
			foreach (IndexCoordinate removeIndex in chosenTowers)
			{
				removedTowers.Add(removeIndex, cells[removeIndex.x, removeIndex.y].GetTowerOnCell());
				cells[removeIndex.x, removeIndex.y].RemoveTower();
			}

			// Initiate pseudo build instead of normal build, for path testing
			cells[x, y].SetTower(upgradedTower);

			// Check valid path with new grid
			if (!cells[x, y].GetPathFindingManager().CheckTowerPlacement(cells, grid.GetStartCells(), grid.GetEndCell(), true))
			{
				Debug.Log("Check failed");
                cells[x, y].RemoveTower();
                // Reverse removal of Towers
                foreach (IndexCoordinate putBackIndex  in removedTowers.Keys)
                {
                    GameObject revivedTower = towerPool.getTowerFromPool(removedTowers[putBackIndex].GetTowerType(),
                                                                         removedTowers[putBackIndex].GetTowerLevel(),
                                                                         removedTowers[putBackIndex].GetIsSketched());
                    revivedTower.SetActive(true);
                    cells[putBackIndex.x, putBackIndex.y].objectOnCell = revivedTower;
                    cells[putBackIndex.x, putBackIndex.y].SetTower((Tower) revivedTower.GetComponent(typeof (Tower)));
                }
				return false;
			}
			// Remove the pseudo build and start proper build
			 cells[x, y].SetTower(null);

			towerUpgraded(selectedCellIndex);

			// If more than two adjacent towers, there will have particle effect object to tell that

			if(chosenTowers.Count > 2)
			{
				// Place next level tower to the cell
				cells[x,y].placeUpgradedTower(upgradedTower, 1, true);
			}else{
				cells[x,y].placeUpgradedTower(upgradedTower, 1, false);
			}
		}
		else
		{
			return false; // If not enough towers: Cancel
		}

		if (GA_Enable.GAEnable)
		{
			crystalCount++;
			GA.API.Design.NewEvent("Crystal Used on " + scoreManager.currentLevel, crystalCount);
		}

		// Prepare and create explosion objects
		crystalExplosion = SelectionManager.CrystalExplosionPrefab();
		GameObject.Instantiate(crystalExplosion, cells[x, y].transform.position, Quaternion.identity);
		if (OnCrystalTowerBuilt != null)
		{
			OnCrystalTowerBuilt(cells[x, y].transform.position);
		}
		return true;
	}
	
	// ***********************************************************************
	// Below will go through the grid and collect all conjoining towers of same type and level
	// Recursive
	// ***********************************************************************

	public bool[,] GetAdjacentIndexes(int x, int y, bool[,] adjacentGrid)
	{
		// Adjacent to left
		if(x > 0 && cells[x-1,y].GetTowerOnCell() != null && 
		   adjacentGrid[x-1,y] == false &&
		   cells[x-1,y].GetTowerOnCell().GetTowerType() == cells[x,y].GetTowerOnCell().GetTowerType() &&
		   cells[x-1,y].GetTowerOnCell().GetTowerLevel() == cells[x,y].GetTowerOnCell().GetTowerLevel())
		{
			adjacentGrid[x-1,y] = true;
			GetAdjacentIndexes(x-1,y, adjacentGrid);
		}
		// Adjacent to right
		if(x < cells.GetLength(0) - 1 && cells[x+1,y].GetTowerOnCell() != null &&
		   adjacentGrid[x+1,y] == false &&
		   cells[x+1,y].GetTowerOnCell().GetTowerType() == cells[x,y].GetTowerOnCell().GetTowerType() &&
		   cells[x+1,y].GetTowerOnCell().GetTowerLevel() == cells[x,y].GetTowerOnCell().GetTowerLevel())
		{
			adjacentGrid[x+1,y] = true;
			GetAdjacentIndexes(x+1,y, adjacentGrid);
		}
		// Adjacent to up
		if(y > 0 && cells[x,y-1].GetTowerOnCell() != null &&
		   adjacentGrid[x,y-1] == false &&
		   cells[x,y-1].GetTowerOnCell().GetTowerType() == cells[x,y].GetTowerOnCell().GetTowerType() &&
		   cells[x,y-1].GetTowerOnCell().GetTowerLevel() == cells[x,y].GetTowerOnCell().GetTowerLevel())
		{
			adjacentGrid[x,y-1] = true;
			GetAdjacentIndexes(x,y-1, adjacentGrid);
		}
		// Adjacent to down
		if(y < cells.GetLength(1) - 1 && cells[x,y+1].GetTowerOnCell() != null &&
		   adjacentGrid[x,y+1] == false &&
		   cells[x,y+1].GetTowerOnCell().GetTowerType() == cells[x,y].GetTowerOnCell().GetTowerType() &&
		   cells[x,y+1].GetTowerOnCell().GetTowerLevel() == cells[x,y].GetTowerOnCell().GetTowerLevel())
		{
			adjacentGrid[x,y+1] = true;
			GetAdjacentIndexes(x,y+1, adjacentGrid);
		}
		return adjacentGrid;
	}
	public void GetAdjacentIndexesForCrystal(int x, int y)
	{
		// Adjacent to left
		if (x > 0 && cells[x - 1, y].GetTowerOnCell() != null)
		{
			adjacentTowerGrid[x - 1, y] = true;
			adjacentTowerGrid = GetAdjacentIndexes(x - 1, y, adjacentTowerGrid);
		}
		// Adjacent to right
		if (x < cells.GetLength(0) - 1 && cells[x + 1, y].GetTowerOnCell() != null)
		{
			adjacentTowerGrid[x + 1, y] = true;
			adjacentTowerGrid = GetAdjacentIndexes(x + 1, y, adjacentTowerGrid);
		}
		// Adjacent to up
		if (y > 0 && cells[x, y - 1].GetTowerOnCell() != null)
		{
			adjacentTowerGrid[x, y - 1] = true;
			adjacentTowerGrid = GetAdjacentIndexes(x, y - 1, adjacentTowerGrid);
		}
		// Adjacent to down
		if (y < cells.GetLength(1) - 1 && cells[x, y + 1].GetTowerOnCell() != null)
		{
			adjacentTowerGrid[x, y + 1] = true;
			adjacentTowerGrid = GetAdjacentIndexes(x, y + 1, adjacentTowerGrid);
		}
	}

	
	// ***********************************************************************
	// Check whether the player can afford the placed tower
	// ***********************************************************************
	
	bool CheckPlayerGold(int x, int y)
	{
		Tower towerToUpgrade = cells[x,y].GetTowerOnCell();
		if (towerToUpgrade.type == SelectionManager.GetSelectedTower().GetTowerType()
			&& towerToUpgrade.GetTowerLevel() == SelectionManager.GetSelectedTower().GetTowerLevel())
		{
			if (scoreManager.GetLevelScore().GetGold() >= towerToUpgrade.GetCost())
			{
				onTowerBought(cells[x,y].GetTowerOnCell());
				return true;
			}
			else
			{
				return false;
			}
		}
		return true;
	}
	
	// If user ended up selling the tower instead of upgrades, remove bought tower
	public void TowerSold(Tower tower)
	{
		OnTowerRemoved(tower);
		onTowerSold(tower);
	}

	public void NotifyTowerBuildFailed()
	{
		if (TowerBuildFailed != null)
		{
			TowerBuildFailed(gameObject.transform.position);
		}
	}
}
