/*
 * A route segment that sits between two cells and scrolls its texture to show the walking
 * direction.
 */
using UnityEngine;

public class PathShowPart : MonoBehaviour
{
	private Cell startCell;
	private Cell endCell;
	float lastUpdate;
	float speed;
	
	void OnEnable ()
	{
		lastUpdate = Time.realtimeSinceStartup;
	}

	void Update ()
	{
		// While paused, timeScale is 0 and so is deltaTime, so real elapsed time keeps the
		// scrolling going during a pause.
		renderer.material.mainTextureOffset += new Vector2 (0, -speed) * ((Time.timeScale == 0) ? 
		                                                                  Time.realtimeSinceStartup - lastUpdate : Time.deltaTime);
		// The remainder keeps the offset inside (-1, 1), e.g. -1.3 becomes -0.3.
		renderer.material.mainTextureOffset = new Vector2 (renderer.material.mainTextureOffset.x, 
		                                                   renderer.material.mainTextureOffset.y % 1);
		lastUpdate = Time.realtimeSinceStartup;
	}

	public void CalculatePosition ()
	{
		// Placed at the midpoint of the two cells and lifted 0.01 so it draws above them. It then
		// faces the end cell and is tipped 89 degrees about x.
		transform.position = (startCell.gameObject.transform.position + endCell.gameObject.transform.position) / 2 
			+ new Vector3 (0, 0.01f, 0);

		gameObject.transform.LookAt (endCell.transform);
		
		gameObject.transform.eulerAngles = gameObject.transform.eulerAngles + new Vector3 (89, 0, 0);
	}

	public Vector3 GetStartPosition ()
	{
		return startCell.gameObject.transform.position;
	}

	public void SetStartCell (Cell startCell)
	{
		this.startCell = startCell;
	}

	public Vector3 GetEndPosition ()
	{
		return endCell.gameObject.transform.position;
	}

	public void SetEndCell (Cell endCell)
	{
		this.endCell = endCell;
	}

	public void SetSpeed (float speed)
	{
		this.speed = speed;
	}
}
