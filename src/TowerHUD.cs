/*
 * Connects a cell's Clickable events to the radius display of the tower on that cell. Entering
 * with the left mouse button held shows the radius, leaving hides it, and a click calls
 * ShowForClick.
 */
using UnityEngine;

public class TowerHUD : MonoBehaviour {

    private Cell cell;
    private GameObject tower;
    private Clickable clickable;
    private bool startedCoroutine;
	// Use this for initialization
	void Start () {
        clickable = GetComponent<Clickable>();
        cell = GetComponent<Cell>();
        clickable.OnEnter += OnEnter;
        clickable.OnExit += OnExit;
        clickable.OnClick += OnClick;
	}
	
    public void OnEnter()
    {
        // Shows the radius only while the left button is held during entry.
        if (Input.GetMouseButton(0))
        {
            Tower tower = cell.GetTowerOnCell();
            if (tower != null && tower.gameObject.activeSelf)
            {
                tower.GetTowerRadius().Show();
            }
        }
    }

    public void OnExit()
    {
        // Any exception is swallowed, so leaving a cell with no tower or no assigned radius does
        // nothing.
        try
        {
            if(!startedCoroutine)
            {
                Tower tower = cell.GetTowerOnCell();
                tower.GetTowerRadius().Hide();
            }
        }
        catch (System.Exception)
        {
            return;
        }
    }

    private void OnClick()
    {
        Tower tower = cell.GetTowerOnCell();
        // Both checks let a click on an empty cell, or on a tower without a radius, do nothing.
        if (tower != null)
        {
            TowerRadius towerRadius = tower.GetTowerRadius();
            if (towerRadius != null)
            {
                towerRadius.ShowForClick();
            }
        }
    }
}
