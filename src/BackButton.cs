/*
 * Relays clicks from the attached Clickable component to the static clickedBackButton event, so
 * listeners can react without holding a reference to this button.
 */
using UnityEngine;


public class BackButton : MonoBehaviour
{
	public delegate void clickedBackButtonDelegate();
	public static event clickedBackButtonDelegate clickedBackButton;

	private Map map;
    [SerializeField]
    private Texture playTexture;
    [SerializeField]
    private Texture pauseTexture;
    private bool paused;

	void Start ()
	{
		this.GetComponent<Clickable>().OnClick += OnClick;
	}

	void OnClick()
	{
		if (clickedBackButton != null)
		{
			clickedBackButton();
		}
	}

	void OnMouseDown()
	{
	}
}
