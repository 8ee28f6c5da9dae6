/*
 * Turns an extra cell outside the board into a start or end point linked to one board cell.
 */
using UnityEngine;

public class OuterCell : MonoBehaviour {

	Cell cell;

	public void Initialize(Vector3 position, Cell[,] gridCells, bool isEndCell) {
		cell = gameObject.GetComponent<Cell> ();
		Destroy (gameObject.GetComponent<Clickable> ());
		gameObject.transform.position = position;
		if (isEndCell) {
			gameObject.name = "endCell";
		} else {
			gameObject.name = "startCell";
		}
		SetStartNeighbours (position, gridCells, isEndCell);
	}

	private void SetStartNeighbours(Vector3 position, Cell[,] gridCells, bool isEndCell) {
		Cell[] neighbours = new Cell[4];
		// Clamps each coordinate into the array bounds before rounding, e.g. an end at x -1, z 3
		// links to cells[0, 3]; only slot 0 is filled.
		Cell neighbour = gridCells[Mathf.RoundToInt (position.x < 0 ? 0 : position.x >= gridCells.GetLength(0) ? gridCells.GetLength(0) - 1 : position.x), 
								Mathf.RoundToInt(position.z < 0 ? 0 : position.z >= gridCells.GetLength(1) ? gridCells.GetLength(1) - 1 : position.z)];
		
		neighbours [0] = neighbour;
		cell.SetNeighbours (neighbours);
		// A start cell leads on to that board cell; the end cell leads to itself.
		if (!isEndCell) {
			cell.nextCell = neighbour;
		} else {
			cell.nextCell = cell;
		}
	}
		
}
