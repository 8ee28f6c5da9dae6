/*
 * Item button for one ItemTypes value. Clicking it selects the item in SelectionManager, raises
 * the static OnItemButtonClick and AbilityClicked events, and lights the button. Every item
 * listens to AbilityClicked and ItemMenuDisplay.highLightSelection and lights only when the type
 * matches, so one item type stays lit. Tower clicks and tower icon selections switch all items
 * off.
 */
using UnityEngine;
using static Enumerators;

public class TouchItems : MonoBehaviour 
{
    [SerializeField]
    private ItemTypes type;

    public ItemTypes GetItemType()
    {
        return type;
    }

    private Color origColor;

    void Start ()
    {
        ItemMenuDisplay.highLightSelection += HandlehighLightSelection;
        TouchTower.selectionActivated += selectionEvent;
        GetComponent<Clickable>().OnClick += HandleOnClick;
        TowerIcon.TowerIconSelected += TowerMenuSelectionEvent;
		AbilityClicked += HandlehighLightSelection;
        // origColor is captured after forcing white, so the resting colour is always white.
        gameObject.renderer.material.color = Color.white;
        origColor = renderer.material.color;
    }

    public delegate void OnItemButtonClickDelegate(ItemTypes type);

    public static event OnItemButtonClickDelegate OnItemButtonClick;
    public static event OnItemButtonClickDelegate AbilityClicked;

    private void HandlehighLightSelection(ItemTypes type)
    {
        if(type == this.type)
        {
            // The clicked item's own handler also receives AbilityClicked, so a click raises
            // OnItemButtonClick a second time for the same type.
            OnItemButtonClick(type);
            SetHighLight(true);
        }
        else
        {
            SetHighLight(false);
        }
    }

    private void HandleOnClick()
    {
        SelectionManager.selectElement(new SelectedObject(type));
        OnItemButtonClick(type);
        AbilityClicked(type);
        SetHighLight(true);
    }

    void OnDestroy()
    {
        ItemMenuDisplay.highLightSelection -= HandlehighLightSelection;
		AbilityClicked -= HandlehighLightSelection;
        TouchTower.selectionActivated -= selectionEvent;
        TowerIcon.TowerIconSelected -= TowerMenuSelectionEvent;
    }

	//Handle Tower Menu selection event
    private void TowerMenuSelectionEvent(TowerTypes towerType)
    {
		SetHighLight(false);
    }

	//selection event.
	private void selectionEvent(TowerTypes towerType, UpgradeLevels towerLevel)
	{
			SetHighLight(false);
	}

	//Set the item highlighted
    public void SetHighLight(bool isHighLighted)
    {
        // Highlighting adds half white to origColor and sets _Emission to 0.8 grey on this object
        // and all child renderers. Switching it off restores origColor and 0.5 grey.
        if(gameObject.renderer)
        {
            if (isHighLighted)
            {
                gameObject.renderer.material.color = origColor + Color.white * 0.5f;
                Renderer[] renderers = GetComponentsInChildren<Renderer>();

                foreach(Renderer renderer in renderers)
                {
                    renderer.material.SetColor("_Emission", new Color(0.8f,0.8f,0.8f));
                }
            }
            else
            {
                gameObject.renderer.material.color = origColor;
                Renderer[] renderers = GetComponentsInChildren<Renderer>();

                foreach(Renderer renderer in renderers)
                {
                    renderer.material.SetColor("_Emission", new Color(0.5f,0.5f,0.5f));
                }
            }
        }
    }

}
