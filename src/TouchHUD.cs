/*
 * Gives each board cell press-and-hold feedback and a placement preview, driven by the Clickable
 * events subscribed in Start plus Unity's OnMouseDown. A press shrinks a buildable tile and starts
 * the merge preview. After half a second of holding the HUD appears: the tile turns green or red
 * by the placement check, and each row and column running out from it is tinted through chained
 * ShowHUD calls. Exit or click undoes the scaling, colours and merge highlights.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchHUD : MonoBehaviour {
	Clickable clickable;
    Cell myCell;
	Cell[] neighbours;
    /// <summary>
    /// Cells whose towers would merge into a tower placed here; CheckTowerMerge fills it, and
    /// turning the preview off reads it again.
    /// </summary>
    List<Cell> mergableCells;
	TowerPlacement placement;
	bool isBuildable;
	bool isOn;
	bool isHovering;
	bool isMerging;

	Color hudColor;
	Color selectedGreenColor = new Color(0.8f, 1f, 0.8f);
	Color selectedRedColor 	= new Color(0.8f, 0.2f, 0.2f);
	Color highlightGreenColor = new Color(0.5f, 0.7f, 0.5f);
	Color highlightRedColor	 = new Color(0.8f, 0.6f, 0.6f);

	void Start () {
		hudColor = Color.grey;
		neighbours = new Cell[4];
		myCell = GetComponent<Cell>();
		isBuildable = myCell.GetIsBuildable();
		// Read once in Start, so the cell's neighbours must already be linked.
		neighbours = myCell.GetNeighbours ();
        mergableCells = new List<Cell>();
		clickable = GetComponent<Clickable>();
		clickable.OnEnter += OnEnter;
		clickable.OnExit += OnExit;
		clickable.OnClick += OnClick;
		placement = (TowerPlacement) FindObjectOfType(typeof(TowerPlacement));
	}

	void Update() {
		// Runs on every instance: any press sets isHovering, so dragging into this cell while held
		// shows the HUD at once in OnEnter, and release clears it.
		if (Input.GetMouseButtonDown(0)) {
			isHovering = true;
		}
		if (Input.GetMouseButtonUp(0)) {
			isHovering = false;
		}
	}

	void OnMouseDown() {
		isOn = true;
		StartCoroutine(CheckForHover());
		// Shrinks the tile to 0.9, with any tower on it, only when it is at full size and
		// buildable.
		if (myCell.transform.GetChild(0).localScale == Vector3.one && isBuildable) {
			myCell.transform.GetChild(0).localScale = new Vector3(0.9f, 0.9f, 0.9f);
			if (myCell.GetTowerObjectOnCell () != null) {
				myCell.GetTowerObjectOnCell ().transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
			}
		}
		SetMergeAnimationActive(isBuildable);
		isMerging = true;
	}

	/// <summary>
	/// Shows the HUD only if the button is still held and the pointer hasn't left, since OnExit
	/// clears isOn; afterwards isHovering stays true only on buildable cells.
	/// </summary>
	IEnumerator CheckForHover() {
		yield return new WaitForSeconds(0.5f);
		if (Input.GetMouseButton(0) && isOn) {
			OnShowHUD();
			isHovering = isBuildable;
		}
	}

	void OnEnter() {
		if (Input.GetMouseButton(0)) {
			isOn = true;
			if (transform.localScale == Vector3.one && isBuildable) {
				myCell.transform.GetChild(0).localScale = new Vector3(0.9f, 0.9f, 0.9f);
				if (myCell.GetTowerObjectOnCell () != null) {
					myCell.GetTowerObjectOnCell ().transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
				}
			}
		
			if (isHovering) {
				OnShowHUD();
			}else {
				StartCoroutine(CheckForHover());
			}
		} 
	}

	void OnShowHUD () {
		if (myCell.GetComponent<OuterCell>() != null) {
			myCell.transform.GetChild (0).localScale = Vector3.one;
			return;
		}

		// Red when the cell isn't buildable or the selected tower fails the placement check, green
		// otherwise.
		if(!isBuildable || !placement.CheckPlacement(SelectionManager.GetSelectedTower().GetTowerType(),
				SelectionManager.GetSelectedTower().GetTowerLevel(), myCell.GetGridIndex(), true)){
			transform.GetChild (0).GetComponent<Renderer>().material.color = selectedRedColor;
		} else {
			transform.GetChild (0).GetComponent<Renderer>().material.color = selectedGreenColor;
		}

		// Each non-null neighbour tints itself and passes the call on in the same direction.
		for (int i = 0; i < neighbours.Length; i++)
        {
			if(neighbours [i] != null) {
				neighbours[i].GetComponent<TouchHUD>().ShowHUD(true, i); 
			}
        }

		// Starts the merge preview only if OnMouseDown hasn't already.
		if (!isMerging) {
			SetMergeAnimationActive(isBuildable);
			isMerging = isBuildable;
		}
	}
		
	void OnExit () {
		isOn = false;
		OnHideHud();
		myCell.transform.GetChild (0).localScale = Vector3.one;
		if (myCell.GetTowerObjectOnCell () != null) {
			myCell.GetTowerObjectOnCell ().transform.localScale = Vector3.one;
		}
		SetMergeAnimationActive(false);
		isMerging = false;
	}

	void OnHideHud () {
		transform.GetChild (0).GetComponent<Renderer>().material.color = hudColor;
		for (int i = 0; i < neighbours.Length; i++) {
			if(neighbours [i] != null) {
				neighbours[i].GetComponent<TouchHUD>().ShowHUD(false, i);
			}
		}
	}

	void OnClick() {
		isHovering = false;
		OnExit ();
		if(isBuildable) {
			myCell.transform.GetChild (0).localScale = Vector3.one;
			if (myCell.GetTowerObjectOnCell () != null) {
				myCell.GetTowerObjectOnCell ().transform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Recurses through neighbours[direction] until a null slot, so direction 1 from column 3 tints
	/// columns 2, 1 and 0 of that row; false resets them to grey.
	/// </summary>
	public void ShowHUD(bool b, int direction) {
		if (b) {
			if (!isBuildable){
				transform.GetChild(0).GetComponent<Renderer>().material.color = highlightRedColor;
			}else{
				transform.GetChild(0).GetComponent<Renderer>().material.color = highlightGreenColor;
			}
		} else if (!b) {
			transform.GetChild(0).GetComponent<Renderer>().material.color = hudColor;
		}
		if (neighbours [direction] != null) {
			neighbours [direction].GetComponent<TouchHUD> ().ShowHUD (b, direction);
		}
	}

    private void SetMergeAnimationActive(bool isActive) {
		if (myCell.GetComponent<OuterCell>() != null) {
			myCell.transform.GetChild (0).localScale = Vector3.one;
			return;
		}
        // The preview needs a CellTowerManager, a passing placement check, enough gold for the
        // selected tower and an empty cell.
        if (isActive) {
            CellTowerManager cellManager = (CellTowerManager)FindObjectOfType(typeof(CellTowerManager));
            if (cellManager == null) {
                Debug.LogError("No manager found!");
			} else if(placement.CheckPlacement(SelectionManager.GetSelectedTower().GetTowerType(),
                SelectionManager.GetSelectedTower().GetTowerLevel(), myCell.GetGridIndex(), true) && cellManager.CheckForGold(SelectionManager.GetSelectedTower().GetTowerType(),
                SelectionManager.GetSelectedTower().GetTowerLevel()) && myCell.GetTowerOnCell() == null) {
				CheckTowerMerge();
				foreach (Cell cell in mergableCells) {
					cell.GetTowerManager().EnableMergableTowards(myCell);
				}
			}
        } else {
            // Turns off the cells found last time; the list is cleared only when CheckTowerMerge
            // runs again.
            foreach (Cell cell in mergableCells)
            {
                cell.GetTowerManager().DisableMergableTowards();
            }
        }
    }

    private void CheckTowerMerge() {
        Enumerators.TowerTypes towerType = SelectionManager.GetSelectedTower().GetTowerType();
        Enumerators.UpgradeLevels towerLevel = SelectionManager.GetSelectedTower().GetTowerLevel();
        mergableCells.Clear();
        // Raises the level while each level finds a merge: two level-L matches are added and L+1
        // is tried next, until a level has fewer than two.
        while(CheckMerge(towerType, towerLevel, mergableCells)) {
            towerLevel++;
        }
    }

    private bool CheckMerge(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level, List<Cell> mergableCells)
    {
		List<Cell> mergables = GetNeighbourMergables(myCell, type, level, 0);

		// The count can include one cell twice when two neighbours share a neighbour; duplicates
		// are skipped only when copying.
		if (mergables.Count >= 2) {
			foreach(Cell cell in mergables) {
				if (!mergableCells.Contains(cell)) {
					mergableCells.Add(cell);
				}
			}
			return true;
		} else {
            return false;
        }
        
    }
    

    /// <summary>
    /// Searches two steps deep, taking matching direct neighbours and each one's matching
    /// neighbours; from SetMergeAnimationActive myCell is empty, so it never matches.
    /// </summary>
    private List<Cell> GetNeighbourMergables(Cell mergableCell, Enumerators.TowerTypes type, Enumerators.UpgradeLevels level, int recursionLevel) {
        List<Cell> cells = new List<Cell>();
        foreach(Cell cell in mergableCell.GetNeighbours())
        {
            if (cell == null) {
                continue;
            }
            if (cell.GetTowerOnCell() != null && cell.GetTowerOnCell().GetTowerLevel() == level 
            && cell.GetTowerOnCell().GetTowerType() == type)
            {
                cells.Add(cell);
                if (recursionLevel == 0) {
                    cells.AddRange(GetNeighbourMergables(cell, type, level, recursionLevel + 1));
                }
            }
        }
        return cells;
    }
}
