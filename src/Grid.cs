/*
 * Builds the playable tile board at startup from the map data that the sibling MapReader loads,
 * then adds off-board start and end cells and decorative houses. Awake reads the map and scales
 * the size. It then calls InitializeGrid, which creates one Cell per map entry, picks its material
 * and texture from the entry's value and its same-valued neighbours, and links every cell to its
 * adjacent cells in a second pass. Start and end cells are created afterwards through
 * initializeOuterCell, because they link into the finished cells array. The getters hand the
 * resulting array, size and outer cells to other components.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour 
{
	[SerializeField] public int width; //x
	[SerializeField] public int height; //z
	[SerializeField] GameObject cell;
	[SerializeField] GameObject nonMovaleNonBuildableCell;
	[SerializeField] GameObject nonMovaleNonBuildableUPCell;
	[SerializeField] GameObject nonMovaleNonBuildableDownCell;
	[SerializeField] GameObject nonMovableBuildableCell;
	[SerializeField] GameObject MovableNonBuildableCell;
	[SerializeField] GameObject MovableNonBuildableCornerDownLeftCell;
	[SerializeField] GameObject MovableNonBuildableCornerDownRightCell;
	[SerializeField] GameObject MovableNonBuildableCornerUPLeftCell;
	[SerializeField] GameObject MovableNonBuildableCornerUPRightCell;
	[SerializeField] GameObject house1;
	[SerializeField] GameObject house2;
	[SerializeField] GameObject house3;

	[SerializeField] GameObject outerCell;

	[SerializeField] float scale;

	/// <summary>
	/// World positions of the start cells, already mirrored on x from the map's coordinates.
	/// </summary>
	List<Vector3> startPositions = new List<Vector3>();
	Vector3 endPosition;
	Cell[,] cells;
	List<Cell> startCells;
	Cell endCell;

	bool[,] adjacentTowerGrid;
	MapReader mapReader;


	List<Vector3> housePos = new List<Vector3>();
	/// <summary>
	/// Set from the object's name in Awake; it swaps which neighbour slots the j-1 and i+1 cells
	/// fill.
	/// </summary>
	bool isVertical;

	GameObject house1GO;
	GameObject house2GO;
	GameObject house3GO;

	void Awake () 
	{
        // The object's name needs a digit at index 5, or Substring or int.Parse throws; a digit
        // above 3 turns on the swapped neighbour layout.
        isVertical = int.Parse(gameObject.name.Substring(5, 1)) > 3;
        //Initialize MapReader first
        mapReader = GetComponent<MapReader> ();
		// The map is read at the serialized size, before scaling, so MapReader's arrays keep that
		// size.
		mapReader.readFile (width, height);
		float _width = width;
		float _height = height;
		// Divides by scale and truncates: width 10 with scale 2 gives 5 columns, and
		// InitializeGrid places cells i * scale apart.
		_width = _width / scale;
		_height = _height / scale;
		width = (int)_width;
		height = (int)_height;

		cells = new Cell[width,height];

		//Then Initialize Grid
		InitializeGrid ();
        // Must exist before initializeOuterCell runs, since that method adds start cells to it.
        startCells = new List<Cell>();

        List<Vector2> positions = mapReader.GetStartList();
        for (int i = 0; i < positions.Count; i++) {
			// Mirrors the map column: with width 10, map x 0 becomes x 9.
			Vector3 pos = new Vector3(width - positions[i].x - 1, 0, positions[i].y);
			startPositions.Add(pos);
		}

		foreach (Vector3 startPos in startPositions) {
			initializeOuterCell(startPos, false);
		}

		Vector2 ePos = mapReader.GetEndPosition();
		// Same mirroring as the start positions; an end x equal to width gives -1, one column left
		// of the board.
		endPosition.x = width - ePos.x - 1;
		endPosition.z = ePos.y;
		endPosition.y = 0;
		initializeOuterCell(endPosition, true);

		// Houses line a board edge next to the end cell. They go in column -1 when the end is left
		// of the board, otherwise in the row past the far z edge when end z is above zero. With
		// end z at 0 and x inside the board, no houses are placed.
		if (endPosition.x < 0) {
			for (int i = 1; i <= height; i++) {
				Vector3 housePos = new Vector3(-1, 0, height - i);
				// Leaves the end cell's own row free of a house.
				if (endPosition.z != housePos.z)
					initializeHouses (housePos, 90f);
			}
		} else if (endPosition.z > 0) {
			for (int i = 1; i <= width; i++) {
				Vector3 housePos = new Vector3(width - i, 0, height + 0.1f);
				if (endPosition.x != housePos.x)
					initializeHouses (housePos, 0f);
			}

		}
	}

	void InitializeGrid()
	{
		int[,] map = mapReader.GetMap();
		List<char>[,] neighbours = mapReader.GetNeighbourOrientation();


		List<char> cellNeighbours;
		GameObject cellGo;
		Cell cellComponent;

        // Together these form the resource name Art/Textures/Cells/{material}_{texture}; each cell
        // sets both, since the neighbour count is always 0 to 4.
        string material = string.Empty;
		string texture = string.Empty;

		for (int i = 0; i < width; i++) 
		{
			for (int j = 0; j < height; j++) 
			{
				cellGo = (GameObject) Instantiate(cell);
				// Map values 1 to 4 fix the buildable and movable flags; any other value,
				// including -1 from a non-digit character, is both movable and buildable.
				switch(map[i,j]) {
				case 1:
					material = "NonMovableBuildable";
					cellComponent = cellGo.GetComponent<Cell> ();
					cellComponent.SetIsBuildable (true);
					cellComponent.SetIsMoveable(false);
					break;
				case 2:
					material = "MovableNonBuildable";
					cellComponent = cellGo.GetComponent<Cell> ();
					cellComponent.SetIsBuildable(false);
					cellComponent.SetIsMoveable(true);
					break;
				case 3:
					material = "NonMovableNonBuildable";
					cellComponent = cellGo.GetComponent<Cell> ();
					cellComponent.SetIsBuildable(false);
					cellComponent.SetIsMoveable(false);
					break;
				case 4:
					material = "NonMovableNonBuildable2";
					cellComponent = cellGo.GetComponent<Cell> ();
					cellComponent.SetIsBuildable(false);
					cellComponent.SetIsMoveable(false);
					break;
				default:
					material = "MovableBuildable";
					cellComponent = cellGo.GetComponent<Cell> ();
					cellComponent.SetIsBuildable (true);
					cellComponent.SetIsMoveable(true);
					break;
				}
				cellNeighbours = neighbours[i, j];

				// The number of same-valued neighbours picks the texture shape, and the letters
				// pick the yaw that lines its image up, e.g. a Corner with U and L turns 270
				// degrees.
				switch(cellNeighbours.Count) {
				case 0:
                    texture = "Spot";
					break;
				case 1:
                    texture = "End";
					//Set rotation Correct to show the correct 2D mesh image.
					if(cellNeighbours.Contains('U')){
						cellGo.transform.eulerAngles += new Vector3(0f, 0f, 0f);
					}
					else if(cellNeighbours.Contains('D')){
						cellGo.transform.eulerAngles += new Vector3(0f, 180f, 0f);
					}
					else if(cellNeighbours.Contains('R')){
						cellGo.transform.eulerAngles += new Vector3(0f, 90f, 0f);
					}
					else if(cellNeighbours.Contains('L')){
						cellGo.transform.eulerAngles += new Vector3(0f, 270f, 0f);
					}
					break;
				case 2:
					// Two opposite neighbours give a Line, turned 0 for U and D or 90 for L and R;
					// any other pair is a Corner.
					if((cellNeighbours.Contains('L') && cellNeighbours.Contains('R')) || 
                        (cellNeighbours.Contains('D') && cellNeighbours.Contains('U')))
					{
                        //Line or Corner
                        texture = "Line";
						//Set rotation Correct to show the correct 2D mesh image.
						if(cellNeighbours.Contains('U')){
							cellGo.transform.eulerAngles += new Vector3(0f, 0f, 0f);
						}
						else {
							cellGo.transform.eulerAngles += new Vector3(0f, 90f, 0f);
						}
						break;
					}
					else 
					{
                        texture = "Corner";
						//Set rotation Correct to show the correct 2D mesh image.
						if (cellNeighbours.Contains ('U')) {
							if (cellNeighbours.Contains ('R')) {
								cellGo.transform.eulerAngles += new Vector3 (0f, 0f, 0f);
							} else if (cellNeighbours.Contains ('L')) {
								cellGo.transform.eulerAngles += new Vector3 (0f, 270f, 0f);
							}
						} else if (cellNeighbours.Contains('R')){
							cellGo.transform.eulerAngles += new Vector3(0f, 90f, 0f);
						}
						else if (cellNeighbours.Contains('L')){
							cellGo.transform.eulerAngles += new Vector3(0f, 180f, 0f);
						}
						break;
					}
				case 3:
                    texture = "TriCross";
					//Set rotation Correct to show the correct 2D mesh image.
					if (!cellNeighbours.Contains ('D')) {
						cellGo.transform.eulerAngles += new Vector3 (0f, 0f, 0f);
					} 
					else if (!cellNeighbours.Contains('U')){
						cellGo.transform.eulerAngles += new Vector3(0f, 180f, 0f);
					}
					else if (!cellNeighbours.Contains('R')){
						cellGo.transform.eulerAngles += new Vector3(0f, 270f, 0f);
					}
					else if (!cellNeighbours.Contains('L')){
						cellGo.transform.eulerAngles += new Vector3(0f, 90f, 0f);
					}
					break;
				case 4:
                    texture = "Cross";
					break;
				}
				// These three materials use a single texture whatever the neighbours, though the
				// rotation set above still applies.
				if(material == "NonMovableNonBuildable2" || material == "MovableBuildable" || material == "NonMovableBuildable") {
					texture = "All";
				}
                // Set correct material
                cellGo.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_MainTex", Resources.Load("Art/Textures/Cells/"+ material + "_" + texture) as Texture);
                if (texture == "Corner") {
					cellGo.transform.GetChild(0).GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(0.99f, 0.99f));
				}

                cellGo.transform.parent = this.transform;
				cellComponent.SetPosition(new Vector3(i * scale, 0, j * scale));
				cellComponent.SetGridIndex(i, j);
				cells[i, j] = cellComponent;
			}
		}

		// Second pass, because every cell has to exist before any can be linked; slots on board
		// edges stay null.
		for(int i = 0; i < width; i++) {
			for(int j = 0; j < height; j++) {
				Cell[] _neighbours = new Cell[4]; //up,left,down,right, (nr 0, 1, 2, 3)
			
				// With isVertical the j-1 cell goes to slot 3 and the i+1 cell to slot 2 instead
				// of 2 and 3, e.g. vertical cell (0,0) gets slot 0 = (0,1), slot 2 = (1,0), and
				// null slots 1 and 3.
				if(j > 0) {
					if (!isVertical) {
						_neighbours [2] = cells [i, j - 1];
					} else {
						_neighbours [3] = cells [i, j - 1];
					}
				} else {
					if (!isVertical) {
						_neighbours [2] = null;
					} else {
						_neighbours [3] = null;
					}
				}
				if(i > 0) {
					_neighbours[1] = cells[i - 1, j];
				} else {
					_neighbours[1] = null;
				}
				if (j < height - 1) {
					_neighbours [0] = cells [i, j + 1];
				} else {
					_neighbours [0] = null;
				}
				if(i < width - 1) {
					if (!isVertical) {
						_neighbours [3] = cells [i + 1, j];
					} else {
						_neighbours [2] = cells [i + 1, j];
					}
				} else {
					if (!isVertical) {
						_neighbours [3] = null;
					} else {
						_neighbours [2] = null;
					}
				}
				cells[i, j].SetNeighbours(_neighbours);
			}
		}
	}

	/// <summary>
	/// Reuses the ordinary cell prefab and adds an OuterCell that places and links it. Start cells
	/// collect in startCells; an end call replaces endCell.
	/// </summary>
	void initializeOuterCell(Vector3 position, bool isEndCell) {
		GameObject outerCellGO = (GameObject) Instantiate (cell);
		outerCellGO.transform.parent = this.transform;
		outerCellGO.AddComponent (typeof(OuterCell));
		OuterCell outerCellComponent = outerCellGO.GetComponent<OuterCell> ();
		outerCellComponent.Initialize(position, cells, isEndCell);
		if (!isEndCell) {
			startCells.Add (outerCellGO.GetComponent<Cell> ());
		} else {
			endCell = outerCellGO.GetComponent<Cell> ();
		}

	}

	void initializeHouses(Vector3 position, float rotation) {
		// Random.Range with int bounds excludes the maximum, so it yields 1, 2 or 3, one per house
		// prefab; each GO field keeps only the latest house of its kind.
		int random = Random.Range (1, 4);
		if (random == 1)
			house1GO = (GameObject)Instantiate (this.house1, position, Quaternion.Euler(new Vector3(0,rotation,0)));
		else if (random == 2)
			house2GO = (GameObject)Instantiate (this.house2, position, Quaternion.Euler(new Vector3(0,rotation,0)));
		else if (random == 3)
			house3GO = (GameObject)Instantiate (this.house3, position, Quaternion.Euler(new Vector3(0,rotation,0)));
	}

	/// <summary>
	/// Returns the array itself, so callers share the grid's cells.
	/// </summary>
	public Cell[,] GetCellGrid()
	{
		return cells;
	}

	public int GetWidth()
	{
		return width;
	}

	public int GetHeight()
	{
		return height;
	}

	public List<Cell> GetStartCells()
	{
		return startCells;
	}

	public Cell GetEndCell()
	{
		return endCell;
	}
}

/// <summary>
/// Immutable pair of grid indices.
/// </summary>
public class IndexCoordinate 
{
	public readonly int x;
	public readonly int y;
	
	public IndexCoordinate(int x, int y) 
	{
		this.x = x;
		this.y = y;
	}
}
