/*
 * Tracks the current selection, an item type or a tower, and turns mouse input into item use
 * through one scene instance stored statically. Update reacts to the left button: bomb and freeze
 * act on press, while the ability item turns on once per press and turns off on release. Used
 * items come from a pool of inactive objects under the deactivePool child, or are instantiated
 * from prefabs when none match, and items hand themselves back through poolSelectedObject. Most
 * static methods go through _instance, which Start assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Either field can mean "nothing": the item NONE, or a TowerSelect whose type is NONE. The item
/// and empty constructors build such a TowerSelect, so hasSelection can query it without a null
/// check.
/// </summary>
[System.Serializable]
public class SelectedObject {
	public Enumerators.ItemTypes selectedItem;
	public TowerSelect selectedTower;

	public SelectedObject(TowerSelect tower){
		this.selectedTower = tower;
		this.selectedItem = Enumerators.ItemTypes.NONE;
	}

	public SelectedObject(Enumerators.ItemTypes item){
		this.selectedItem = item;
		this.selectedTower = new TowerSelect();
	}

	public SelectedObject() {
		this.selectedItem = Enumerators.ItemTypes.NONE;
		this.selectedTower = new TowerSelect();
	}
}

public class SelectionManager : MonoBehaviour {
	public delegate void selectionEventHandler(SelectedObject newSelection);
	public delegate void itemEventHandler(Enumerators.ItemTypes ItemType, Vector3 position);
    public static event selectionEventHandler onElementSelected;
	public static event selectionEventHandler onReleaseSelected;
	public static event selectionEventHandler onStartHolding;
	public static event itemEventHandler OnItemUsed;
	
	public GameObject bombPrefab;
	public GameObject freezePrefab;
	public GameObject sunbeamPrefab;
	public GameObject crystalExplosionPrefab;
    public GameObject demolish;
	private Transform deactivePoolObj;
	private Transform activePoolObj;

	private static SelectionManager _instance;
	private static MetaCurrencyManager metaCurrency;
	private static Shop shopManager;

	private SelectedObject currentSelection;
	private GameObject currentlyHolding;
	
	private List<GameObject> deactivePool = new List<GameObject>();
	private List<GameObject> activePool = new List<GameObject>();
	private bool willHit = false;
	private bool wasActive = false;

	private SunbeamAbility _sunbeanAbility;

	private ScoreManager scoreManager;
	private int bombCount;
	private int freezeCount;

	public static void selectElement(SelectedObject newSelection)  {
		if(onElementSelected!=null)
			onElementSelected(newSelection);
		// Subscribers see the new selection before it is stored, so GetCurrentSelection inside a
		// handler still returns the previous one.
		_instance.currentSelection = newSelection;
    }

	public static void releaseElement(SelectedObject newSelection) {
		if(onReleaseSelected != null) {
			onReleaseSelected(newSelection);
		}
		// Removes one subscription that beginHolding added. The handlers above have already run,
		// so the use step happened before this line.
		onReleaseSelected -= useSelectedElementStatic;
    }

	public static void beginHolding(SelectedObject newSelection) {
		if(onStartHolding != null) {
			onStartHolding(newSelection);
		}
		// Subscribes the use step to the next release, then drags the requested pooled item under
		// the mouse until the selection is cleared.
		onReleaseSelected += useSelectedElementStatic;
		_instance.currentSelection = newSelection;
		_instance.currentlyHolding = getRequestedItem(newSelection.selectedItem);
		_instance.StartCoroutine(_instance.dragCoroutine());
    }

	public static GameObject GetHeldObject() {
		return _instance.currentlyHolding;
	}
	public static void SetSelection(SelectedObject selection) {
		_instance.currentSelection = selection;
	}

	public static void Deselect() {
		_instance.currentSelection.selectedItem = Enumerators.ItemTypes.NONE;
		// Replaces the tower with an empty TowerSelect rather than null, which keeps hasSelection
		// and GetSelectedTower usable and ends the loop in dragCoroutine.
		_instance.currentSelection.selectedTower = new TowerSelect();
	}

	public static TowerSelect GetSelectedTower(){
		return _instance.currentSelection.selectedTower;
	}
	
	public static Enumerators.ItemTypes GetSelectedItem(){
		return _instance.currentSelection.selectedItem;
	}

	public static SelectedObject GetCurrentSelection() {
		return _instance.currentSelection;
	}

	public static GameObject CrystalExplosionPrefab() {
		return _instance.crystalExplosionPrefab;
	}

    public static GameObject DemolishPrefab()
    {
        return _instance.demolish;
    }

	public static bool hasSelection() {
		if(_instance.currentSelection.selectedItem != Enumerators.ItemTypes.NONE)
			return true;
		if(_instance.currentSelection.selectedTower.GetTowerType() != Enumerators.TowerTypes.NONE)
			return true;
		return false;
	}

	public static bool GetCanActivateAbility() {
		return _instance._sunbeanAbility.GetCanActivate();
	}

	private static void useSelectedElementStatic(SelectedObject selected) {
		_instance.useSelectedElement (selected);
	}

	/// <summary>
	/// Spends currency and triggers the chosen item at the point under the mouse, but only when the
	/// raycast hit something. Bomb and freeze must also pass CheckCurrency for their shop price
	/// first. OnItemUsed fires only when an item was spent, and it passes that item's position.
	/// </summary>
	private void useSelectedElement(SelectedObject selected) {
		bool itemUsed = false;
		if(selected.selectedItem == Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF) {
			mouseWorldPosition();
			if(willHit) {
				// Begins holding the ability object so it follows the mouse, then lets
				// SunbeamAbility deal damage around it.
				beginHolding(currentSelection);
				_sunbeanAbility.activateAbility();
			}
		}
		else if(selected.selectedItem == Enumerators.ItemTypes.CRYSTAL) {
			// Crystal Explosion
		} else if(selected.selectedItem == Enumerators.ItemTypes.BOMB && metaCurrency.CheckCurrency(shopManager.GetItemPrice("Bomb"))) {
			Vector3 pos = mouseWorldPosition();
			if(willHit) {
				if(GA_Enable.GAEnable) {
					bombCount ++;
					scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
					GA.API.Design.NewEvent ("Bomb Used on "+scoreManager.currentLevel, bombCount);
				}
				metaCurrency.UseCurrency(shopManager.GetItemPrice("Bomb"));
				currentlyHolding = getRequestedItem(Enumerators.ItemTypes.BOMB);
				currentlyHolding.transform.position = pos;
				currentlyHolding.GetComponent<Bomb>().Explode();
				itemUsed = true;
			}
		}
		else if(selected.selectedItem == Enumerators.ItemTypes.FREEZE && metaCurrency.CheckCurrency(shopManager.GetItemPrice("Freeze"))) {
			Vector3 pos = mouseWorldPosition();
			if(willHit) {
				if(GA_Enable.GAEnable) {
					freezeCount ++;
					scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
					GA.API.Design.NewEvent ("Freeze Used on "+scoreManager.currentLevel, freezeCount);
				}
				metaCurrency.UseCurrency(shopManager.GetItemPrice("Freeze"));
				currentlyHolding = getRequestedItem(Enumerators.ItemTypes.FREEZE);
				currentlyHolding.transform.position = mouseWorldPosition();
				currentlyHolding.GetComponent<GlobalFreeze>().Freeze();
				itemUsed = true;
			}
		}

		if(itemUsed && OnItemUsed != null)
			OnItemUsed(selected.selectedItem, currentlyHolding.transform.position);

		// Cleared so a later caller does not see a stale hit.
		willHit = false;
	}
	
	// Get the world spot of the mouse
	public Vector3 mouseWorldPosition() {
		// Returns the raycast hit point flattened to y = 0 and sets willHit. On a miss willHit is
		// false, and the returned point is only a fallback that the use step ignores by checking
		// willHit.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitinfo = new RaycastHit();
		if (Physics.Raycast(ray, out hitinfo)) {
			willHit = true;
			return new Vector3(hitinfo.point.x, 0, hitinfo.point.z);
		}
		willHit = false;
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	// Drag it to the mouseWorldPosition
	IEnumerator dragCoroutine() {
		Transform dragTransform = currentlyHolding.transform;
		// Runs each frame until Deselect, or a new empty selection, makes hasSelection false.
		while(hasSelection()) {
			dragTransform.position = _instance.mouseWorldPosition();
			yield return null;
		}
	}
	
    // Pool unused items
	public static void poolSelectedObject(Item selected) {
		// List.Remove does nothing when the object is absent, as it is for items that were
		// instantiated rather than taken from the pool.
		_instance.activePool.Remove(selected.gameObject);
		_instance.deactivePool.Add(selected.gameObject);
		selected.transform.parent = _instance.deactivePoolObj;
		selected.gameObject.SetActive(false);
    }

	public static void poolHoldingObject() {
		if(_instance.currentlyHolding != null) {
			Item item = _instance.currentlyHolding.GetComponent<Item>();
			poolSelectedObject(item);
		}
	}
	
    // Request item from pool
	public static GameObject getRequestedItem(Enumerators.ItemTypes itemType) {
		// Reuses an inactive pooled object of that type when one exists and reactivates it.
		// Otherwise it instantiates the bomb, ability or freeze prefab; any other type with no
		// pooled match returns null.
		GameObject requestedItem = _instance.getItemFromPool(itemType);
		
		if(!requestedItem) {
			// Spawn object
			if(itemType == Enumerators.ItemTypes.BOMB)
				requestedItem = Instantiate(_instance.bombPrefab) as GameObject;
			else if (itemType == Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF)
				requestedItem = Instantiate(_instance.sunbeamPrefab) as GameObject;
			else if (itemType == Enumerators.ItemTypes.FREEZE)
				requestedItem = Instantiate(_instance.freezePrefab) as GameObject;
		}
		else
			requestedItem.gameObject.SetActive(true);
		return requestedItem;
	}
	
    // Get item from pool
	private GameObject getItemFromPool (Enumerators.ItemTypes itemName) {
		// A linear scan that returns the first match. The match moves to activePool and under the
		// activePool child, but stays inactive until getRequestedItem enables it.
		for (int i = 0; i < deactivePool.Count; i++) {
			Item item = deactivePool[i].GetComponent<Item>();
			if(item.type == itemName) {
				GameObject temp = deactivePool[i];
				activePool.Add(temp);
				deactivePool.RemoveAt(i);
				item.transform.parent = activePoolObj;
				return temp;
			}
		}
		
		return null;
	}

	public static SelectionManager GetInstance() {
		return _instance;
	}

    // Sets up the pools and references
    void Start() {
		currentSelection = new SelectedObject();
		// Requires children named activePool and deactivePool.
		activePoolObj= transform.FindChild ("activePool").transform;
		deactivePoolObj= transform.FindChild ("deactivePool").transform;
		activePool.Clear();
		deactivePool.Clear();
		metaCurrency = (MetaCurrencyManager) FindObjectOfType (typeof(MetaCurrencyManager));
		shopManager = (Shop) FindObjectOfType (typeof(Shop));

		_sunbeanAbility = GetComponent<SunbeamAbility>();

		// Assigned last, so static calls made by other scripts before this Start runs find no
		// instance.
		_instance = this;
	}
	

	void Update() {
		if(Input.GetMouseButtonDown(0)) {
			if(hasSelection()) {
				// Bomb and freeze fire on every press. The ability item fires only when wasActive
				// shows no press is already active, and the release branch below turns it off.
				if(GetSelectedItem() == Enumerators.ItemTypes.BOMB || GetSelectedItem() == Enumerators.ItemTypes.FREEZE) {
					useSelectedElement(currentSelection);
				}
				else if(GetSelectedItem() == Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF && !wasActive) {
					useSelectedElement(currentSelection);
					wasActive = true;
				}
			}
		}
		if(Input.GetMouseButtonUp(0)) {
			if(hasSelection()) {
				if(GetSelectedItem() == Enumerators.ItemTypes.RANDOMABILITYIDONTKNOWTHENAMEOF && wasActive) {
					wasActive = false;
					_sunbeanAbility.deactivateAbility();
				}
			}
		}
	}
}
