/*
 * Tower button for one type and upgrade level. Clicking it selects the tower in SelectionManager
 * and raises the static selectionActivated event, which every tower hears, so only the tower
 * matching both type and level lights up. A tower icon selection lights the level-one tower of
 * that type, while item clicks and item icon selections switch towers off.
 */
using UnityEngine;
using static Enumerators;

public class TouchTower : MonoBehaviour 
{
	[SerializeField]
    private TowerTypes type;
    [SerializeField]
    private UpgradeLevels level;

    private Color origColor;
    
    public delegate void SelectionDelegate(TowerTypes towerType, UpgradeLevels towerLevel);
    public static event SelectionDelegate selectionActivated;

	void Start ()
    {
        GetComponent<Clickable>().OnClick += OnClick;
        ItemIcon.ItemIconSelected += ItemMenuSelectionEvent;

		if(gameObject.renderer != null)
				renderer.material.color = Color.white;
		
		// Captured as white before the brightening below, so switching the highlight off later
		// restores plain white.
		origColor = renderer.material.color;

        // Level-one towers other than the warrior start out lit.
        if(level == UpgradeLevels.LEVEL_ONE)
        {
            if(type != TowerTypes.WARRIOR)
            {
                renderer.material.color = origColor + Color.white * 0.5f;
            }
        }

        OnEnable();
	}

    void OnEnable()
    {
        OnDisable();
        selectionActivated += selectionEvent;
        TowerIcon.TowerIconSelected += TowerMenuSelectionEvent;
        TouchItems.OnItemButtonClick += selectedItem;
    }

    /// <summary>
    /// Static subscriptions are dropped while the tower is disabled, so hidden towers ignore
    /// selections. The ItemIcon subscription instead lasts from Start to OnDestroy.
    /// </summary>
    void OnDisable()
    {
        selectionActivated -= selectionEvent;
        TowerIcon.TowerIconSelected -= TowerMenuSelectionEvent;
        TouchItems.OnItemButtonClick -= selectedItem;
    }

    void OnDestroy()
    {
        OnDisable();
        ItemIcon.ItemIconSelected -= ItemMenuSelectionEvent;
    }

    void OnClick()
    {
        SelectionManager.selectElement(new SelectedObject(new TowerSelect(type, level)));
        selectionActivated(type, level);
    }

    public TowerTypes GetTowerType()
    {
        return type;
    }

    public UpgradeLevels GetLevel()
    {
        return level;
    }

    private void selectedItem(ItemTypes type)
    {
	    SetHighLight(false);
    }

    private void selectionEvent(TowerTypes towerType, UpgradeLevels towerLevel)
    {
        if (type == towerType && level == towerLevel)
        {
            SetHighLight(true);
        }
        else
        {
            SetHighLight(false);
        }
    }

    /// <summary>
    /// Treats an icon choice as picking level one of that tower type.
    /// </summary>
    private void TowerMenuSelectionEvent(TowerTypes towerType)
    {
        selectionEvent(towerType, UpgradeLevels.LEVEL_ONE);
    }

    public void SetHighLight(bool isHighLighted)
    {
        if (gameObject.renderer)
        {
            if (isHighLighted)
            {
                gameObject.renderer.material.color = origColor + Color.white * 0.5f;
            }
            else
            {
                gameObject.renderer.material.color = origColor;
            }
        }
    }

    private void ItemMenuSelectionEvent(ItemTypes itemType)
    {
        SetHighLight(false);
    }
}
