/*
 * Turns Unity mouse callbacks on this object's collider into C# events. Entering and leaving raise
 * OnEnter and OnExit. Releasing the left button while over the object raises its own OnClick and
 * then the static SomethingClicked, which listeners share across all instances.
 */
using UnityEngine;

/// <summary>
/// This class is mainly for onClick events. It fires the events on mouse input.
/// </summary>
public class Clickable : MonoBehaviour {

	public delegate void OnClickDelegate();

	public event OnClickDelegate OnClick;
    public static event OnClickDelegate SomethingClicked;

	public delegate void OnReleasedDelegate();

	public event OnReleasedDelegate OnRelease;
    
	public delegate void OnEnterDelegate();

	public event OnEnterDelegate OnEnter;
    
	public delegate void OnExitDelegate();

	public event OnExitDelegate OnExit;

    public static int currTouch = 0;
   
    private Ray ray;
    private RaycastHit rayHitInfo = new RaycastHit();

    void Awake () 
	{
        // Sets the object's layer to 11 on Awake, replacing the layer chosen in the editor.
        gameObject.layer = 11;

    }

    void OnMouseEnter ()
	{
        if (OnEnter != null)
        {
            OnEnter();
        }
    }

    void OnMouseOver()
    {
        // OnMouseOver runs every frame the pointer is over the object, but GetMouseButtonUp is
        // true only in the frame of release, so one click raises the events once.
        if (Input.GetMouseButtonUp(0))
        {
            if(OnClick != null)
            {
                OnClick();
            }

            if (SomethingClicked != null)
            {
                SomethingClicked();
            }
        }
    }

    void OnMouseExit ()
	{
        if (OnExit != null)
        {
            OnExit();
        }
    }
    

    }
