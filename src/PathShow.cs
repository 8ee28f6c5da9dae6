/*
 * Draws the current enemy route as a chain of PathShowPart segments, one per step, following each
 * start cell's nextCell links to the end cell. Segments are reused from a pool of deactivated
 * parts before new ones are instantiated.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathShow : MonoBehaviour
{
	[SerializeField]
	private float pathMovementSpeed = 1f;

	private List<Cell> startCells;
	private Cell endCell;

	private List<PathShowPart> pathShowParts;
	private List<PathShowPart> pathShowPartPool;

	[SerializeField]
	private PathShowPart pathShowPartPrefab;

	void Awake ()
	{
		pathShowParts = new List<PathShowPart> ();
		pathShowPartPool = new List<PathShowPart> ();
	}

	void OnDisable ()
	{
		pathShowParts.Clear ();
	}

	void GeneratePathShowParts ()
	{
		// Deactivating the old segments is what returns them to the pool, since the pool lookup
		// takes inactive parts.
		foreach (PathShowPart pathPart in pathShowParts) {
			pathPart.gameObject.SetActive (false);
		}
		pathShowParts.Clear ();
		
		foreach (Cell startCell in startCells) {
			Cell currentCell = startCell;
			// A walk stops at the end cell or at a cell that already starts a segment, so routes
			// that merge share one set of segments.
			while (currentCell.transform.position != endCell.transform.position && pathShowParts.Find (
				pathPart => pathPart.GetStartPosition () == currentCell.transform.position) == null) {
				
				PathShowPart pathPart = pathShowPartPool.Find (pathPart => !pathPart.gameObject.activeSelf);
				
				if (pathPart == null) {
					pathPart = ((GameObject)Instantiate (pathShowPartPrefab.gameObject)).GetComponent<PathShowPart> ();
					pathPart.transform.parent = transform;
					pathPart.SetSpeed (pathMovementSpeed);
				}
				
				pathPart.SetStartCell (currentCell);
				pathPart.SetEndCell (currentCell.nextCell);
				pathPart.CalculatePosition ();
				
				pathShowParts.Add (pathPart);
				pathShowPartPool.Add (pathPart);
				
				pathPart.gameObject.SetActive (true);

				currentCell = currentCell.nextCell;
			}
		}
	}

	public void SetCells (List<Cell> startCells, Cell endCell)
	{
		this.startCells = startCells;
		this.endCell = endCell;
		GeneratePathShowParts ();
	}

	public void SetActiveParts (bool isEnabled)
	{
		foreach (PathShowPart pathPart in pathShowParts) {
			pathPart.gameObject.SetActive (isEnabled);
		}
	}
}
