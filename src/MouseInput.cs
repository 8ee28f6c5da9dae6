/*
 * Records that the city menu is on when the static City.OnCityClicked event fires, and
 * unsubscribes in OnDestroy so the static event drops this object.
 */
using UnityEngine;

public class MouseInput : MonoBehaviour
{
    [SerializeField]
    private LayerMask interactionLayer;

    private Clickable click;
    private bool cityMenuIsOn = false;

    private string touched = string.Empty;

	// Use this for initialization
	void Start () {
        City.OnCityClicked+=OnCityClicked;
	}

	void OnDestroy () {
        City.OnCityClicked-=OnCityClicked;
	}

    public void OnCityClicked(int Id)
    {
       cityMenuIsOn = true;
	}
}
