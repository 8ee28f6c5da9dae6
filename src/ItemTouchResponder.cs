/*
 * Turns a press that starts on this object into a swipe or a tap on the ItemMenuGUI attached to
 * the same object. Touches arrive through TouchLogic's 3D began and ended events, and the mouse
 * through OnMouseDown and OnMouseUp. A horizontal change of at least 1 counts as a swipe: positive
 * moves left and negative moves right. Anything smaller confirms the selection.
 */
using UnityEngine;

/// <summary>
/// Item touch responder.
/// used to track the movements of the mouse or finger 
/// when on an item to determine which item the player
/// wants to select.
/// </summary>
public class ItemTouchResponder : TouchLogic 
{
	private float startX;
	private float endX;
	private bool startedOn = false;
	
	private ItemMenuGUI itemMenu;

	/// <summary>
	/// Start this instance.
	/// initializes the gui menu
	/// on the start of the game
	/// </summary>
	
	void Start ()
	{
		// Needs an ItemMenuGUI on the same object. Without one, only an error is logged, and a
		// later swipe or tap throws.
		itemMenu = GetComponent<ItemMenuGUI>();
		if (itemMenu == null)
		{
			Debug.LogError("No item menu found!");
		}
		
		onTouchBegan3D += OnTouchBegan3D;
		onTouchEnded3D += OnTouchEnded3D;
	}
	
	void OnDestroy()
	{
		onTouchBegan3D -= OnTouchBegan3D;
		onTouchEnded3D -= OnTouchEnded3D;
	}

	/// <summary>
	/// Raises the touch began3 d event.
	/// starts the registering of a touch on a item
	/// </summary>
	/// <param name="obj">Game Object touched</param>
	/// <param name="x">X.</param>
	void OnTouchBegan3D(GameObject obj, float x)
	{
		// Matches by name, so any object sharing this object's name also starts tracking here.
		if(obj.name == this.name)
		{
			touch2Watch = currTouch;
			startX = x;
			startedOn = true;
		}
	}

	/// <summary>
	/// Raises the touch ended3 d event.
	/// used to determine what object the player
	/// is touching at the end of the touch
	/// </summary>
	/// <param name="x">X.</param>
	void OnTouchEnded3D(float x)
	{
		if (startedOn)
		{
			endX = x;
			float change = endX - startX;
			
			// try to recongnize a swipe
			if (Mathf.Abs(change) >= 1f)
			{
				if (change > 0)
				{
					itemMenu.MoveLeft();
				}
				else
				{
					itemMenu.MoveRight();
				}
			}
			else // if not, treat it like a tap/mouse up
			{
				itemMenu.SetSelection();
			}
		}
		if (currTouch == touch2Watch || Input.touches.Length <= 0)
		{
			touch2Watch = 64;
		}
		// Clearing startedOn on every end means a release without a matching begin on this object
		// never moves or selects.
		startedOn = false;
	}
	
	
	// for mouse input
	void OnMouseDown()
	{
		startX = Input.mousePosition.x;
		startedOn = true;
	}
	
	void OnMouseUp()
	{
		if (startedOn)
		{
			endX = Input.mousePosition.x;
			float change = endX - startX;
			
			// try to recongnize a swipe
			if (Mathf.Abs(change) >= 1f)
			{
				if (change > 0)
				{
					itemMenu.MoveLeft();
				}
				else
				{
					itemMenu.MoveRight();
				}
			}
			else // if not, treat it like a tap/mouse up
			{
				itemMenu.SetSelection();
			}
		}
		startedOn = false;
	}
}
