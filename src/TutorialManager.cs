/*
 * Runs the scripted tutorial as one coroutine, TutorialFlow, which starts from Start. Each step
 * shows a slide that pauses the game, points the indicator arrow at a menu icon or board cell, and
 * moves the placement collider over the allowed area. It then waits in a coroutine that polls once
 * per frame. Event handlers for towers, waves, menus, selection and the two tutorial buttons only
 * set fields, and each waiter clears its field first and loops until a handler stores a matching
 * value. The first spawn of each enemy type interrupts with an enemy slide, and the skip button
 * loads the Menu level at any point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

    private WaveManager waveManager;
    private MenuManager menuManager;
    private ScoreManager scoreManager;
    private EnemyManager enemyManager;

    /// <summary>
    /// Enemy types whose first spawn still triggers an enemy slide; it starts with every enum value
    /// and loses each type once its slide is queued.
    /// </summary>
    private List<Enumerators.EnemyTypes> alertEnemyTypes;

    private InfoSlide currentInfoSlide;
    private EnemySlide currentEnemySlide;

    /// <summary>
    /// Set by event handlers and cleared by the matching waiter coroutine before it starts polling,
    /// so only events after the wait began count.
    /// </summary>
    private bool continueWasClicked;
    private bool isWaveStarted;
    private bool isWaveCompleted;
    private bool isPaused;

    private Tower lastPlacedTower;
    private Tower lastSoldTower;

    private TowerIcon lastTowerMenuSelected;

    private SelectedObject currentSelection;

    /// <summary>
    /// Size of one grid cell in GUI units: (1, 0.7, 1) * 1.02 = (1.02, 0.714, 1.02).
    /// CalculateGUIPosition scales cell coordinates by it, and the slide methods use it as the
    /// placement collider size.
    /// </summary>
    private Vector3 cellScale = new Vector3(1, 0.7f, 1) * 1.02f;
    private Vector3 destroyScale = new Vector3(2, 0.62f, 1);
    private Vector3 menuIconScale = new Vector3(0.5f, 0.5f, 0.5f);
    private Vector3 nextWaveScale = new Vector3(1, 0.9f, 1);

    /// <summary>
    /// Added to the x coordinate of board cells targeted by the flow; for example, the first board
    /// arrow sits at x 7 + 0.66 = 7.66.
    /// </summary>
    private float cellOffsetZ = 0.66f;
    private int cellBoarderSize = 3;
    /// <summary>
    /// Seconds of scaled time waited between steps. WaitForSeconds does not advance while
    /// Time.timeScale is 0.
    /// </summary>
    private float generalDelay = 2;
    private float enemySlideDelay = 1;


    private AsyncOperation async = null;

    /// <summary>
    /// Prefab references. Awake and InitializeGameObjects overwrite each of these fields with an
    /// instantiated copy parented to this object.
    /// </summary>
    [SerializeField]
    private GameObject placementCollider;
    [SerializeField]
    private GameObject interactionCollider;

    [SerializeField]
    private GameObject indicatorArrow;

    [SerializeField]
    private List<InfoSlide> infoSlides;
    [SerializeField]
    private List<EnemySlide> enemySlides;

    [SerializeField]
    private TutorialSkipButton skipButton;
    [SerializeField]
    private TutorialContinueButton continueButton;

    private Vector2 gridSize;
    private Transform GUICamTransform;

	private void Awake () {

        // The managers are found by tag, so each tagged object must already be in the scene when
        // this Awake runs.
        this.menuManager = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<MenuManager>();
        this.waveManager = GameObject.FindGameObjectWithTag("WaveManager").GetComponent<WaveManager>();
        this.enemyManager = GameObject.FindGameObjectWithTag("EnemyManager").GetComponent<EnemyManager>();
        this.scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
        this.gridSize = new Vector2(11, 7);
        this.isPaused = false;

        // Keeps the instantiated copies, so the later SetActive calls act on scene objects rather
        // than on the prefab assets.
        this.placementCollider = (GameObject)Instantiate(placementCollider);
        this.interactionCollider = (GameObject)Instantiate(interactionCollider);

        this.placementCollider.transform.parent = this.gameObject.transform;
        this.interactionCollider.transform.parent = this.gameObject.transform;

        this.alertEnemyTypes = new List<Enumerators.EnemyTypes>();

        // Every EnemyTypes value starts in the alert list, so each type gets one enemy slide on
        // its first spawn.
        foreach(Enumerators.EnemyTypes type in System.Enum.GetValues(typeof(Enumerators.EnemyTypes))) {
            alertEnemyTypes.Add(type);
        }

        // The tutorial is marked as seen as soon as it loads, before any step is finished or
        // skipped.
        PlayerPrefs.SetInt("IsTutorialSeen", 1);

        // This runs in Awake, before OnEnable, so the button events subscribed there belong to the
        // instantiated buttons and not the prefabs.
        InitializeGameObjects();
        DisablePlacementLimit();

    }
	
    private void Start() {
        // CalculateGUIPosition reads this camera transform, so the flow that calls it starts only
        // after the lookup.
        this.GUICamTransform = GameObject.FindGameObjectWithTag("GUICamera").transform;

        StartTutorialFlow();
    }

    private void OnEnable() {

        menuManager.onPause += new MenuManager.pauseEverything(OnPause);
        menuManager.onResume += new MenuManager.startAgain(OnResume);

        skipButton.OnClicked += new TutorialButton.MouseEventDelegate(OnSkipClicked);
        continueButton.OnClicked += new TutorialButton.MouseEventDelegate(OnContinueClicked);

        // These events are reached through their types, not through an instance, so OnDisable must
        // remove each handler or it keeps being called on this object.
        TowerMerge.onTowerSold += new TowerMerge.onTowerChanged(OnTowerSold);
        TowerMerge.OnTowerPlaced += new TowerMerge.onTowerChanged(OnTowerPlaced);
        
        EnemyManager.onUnitSpawn += new EnemyManager.enemyEventHandler(OnUnitSpawned);
        
        Wave.onWaveStart += new Wave.waveEventHandler(OnWaveStarted);
        Wave.onAllEnemyKilledInWave += new Wave.waveEventHandler(OnWaveCompleted);
        
        SelectionManager.onElementSelected += new SelectionManager.selectionEventHandler(OnSomethingSelected);

        TowerMenuDisplay.highLightSelection += new TowerMenuDisplay.CategorySelectedDelegate(OnTowerMenuSelected);
    }

    private void OnDisable() {
    
        menuManager.onPause -= new MenuManager.pauseEverything(OnPause);
        menuManager.onResume -= new MenuManager.startAgain(OnResume);

        skipButton.OnClicked -= new TutorialButton.MouseEventDelegate(OnSkipClicked);
        continueButton.OnClicked -= new TutorialButton.MouseEventDelegate(OnContinueClicked);

        TowerMerge.onTowerSold -= new TowerMerge.onTowerChanged(OnTowerSold);
        TowerMerge.OnTowerPlaced -= new TowerMerge.onTowerChanged(OnTowerPlaced);

        EnemyManager.onUnitSpawn -= new EnemyManager.enemyEventHandler(OnUnitSpawned);

        Wave.onWaveStart -= new Wave.waveEventHandler(OnWaveStarted);
        Wave.onAllEnemyKilledInWave -= new Wave.waveEventHandler(OnWaveCompleted);

        SelectionManager.onElementSelected -= new SelectionManager.selectionEventHandler(OnSomethingSelected);

        TowerMenuDisplay.highLightSelection -= new TowerMenuDisplay.CategorySelectedDelegate(OnTowerMenuSelected);
    
    }


    private void InitializeGameObjects() {
        
        string name;

        // One loop walks both lists up to the longer count. At each index it instantiates the
        // slide, parents the copy here and restores its name, because Instantiate appends
        // "(Clone)" and DisplayInfoSlide looks slides up by name. Example: with 9 info and 4 enemy
        // slides the loop runs 9 times, and the enemy branch runs only for i = 0 to 3.
        for (int i = 0; i < Mathf.Max(infoSlides.Count, enemySlides.Count); i++) {
            if (i < infoSlides.Count) {

                name = infoSlides[i].gameObject.name;

                infoSlides[i] = ((GameObject)Instantiate(infoSlides[i].gameObject)).GetComponent<InfoSlide>();
                infoSlides[i].gameObject.transform.parent = this.gameObject.transform;

                infoSlides[i].gameObject.name = name;

            }

            if (i < enemySlides.Count) {

                name = enemySlides[i].gameObject.name;

                enemySlides[i] = ((GameObject)Instantiate(enemySlides[i].gameObject)).GetComponent<EnemySlide>();
                enemySlides[i].gameObject.transform.parent = this.gameObject.transform;

                enemySlides[i].gameObject.name = name;

            }
        }

        skipButton = ((GameObject)Instantiate(skipButton.gameObject)).GetComponent<TutorialSkipButton>();
        indicatorArrow = (GameObject)Instantiate(indicatorArrow);
        continueButton = ((GameObject)Instantiate(continueButton.gameObject)).GetComponent<TutorialContinueButton>();

        // Both lists need at least one slide, or indexing 0 throws.
        currentInfoSlide = infoSlides[0];
        currentEnemySlide = enemySlides[0];

        indicatorArrow.transform.parent = this.gameObject.transform;
        skipButton.gameObject.transform.parent = this.gameObject.transform;
        continueButton.gameObject.transform.parent = this.gameObject.transform;

        currentInfoSlide.gameObject.transform.parent = this.gameObject.transform;
        currentEnemySlide.gameObject.transform.parent = this.gameObject.transform;

    }

    /// <summary>
    /// Decides by Time.timeScale rather than isPaused, so a request for the state already in effect
    /// does nothing. This makes the repeated SetPauseEnabled(false) calls in the flow harmless.
    /// </summary>
    private void SetPauseEnabled(bool isPaused) {
    
        if(isPaused && Time.timeScale != 0) {
            menuManager.pressedPause();
        }

        else if(!isPaused && Time.timeScale == 0){
            menuManager.resumeAfterPause();
        }
    
    }

    private void SetTutorialButtonsActive(bool isActive) {
        
        continueButton.gameObject.SetActive(isActive);
        skipButton.gameObject.SetActive(isActive);

    }


    /// <summary>
    /// Vector3.left turns the arrow 180 degrees about z and Vector3.right resets it to 0; any other
    /// orientation keeps the previous rotation.
    /// </summary>
    private void EnableIndicatorArrow(Vector3 cellCoordinates, Vector3 orientation) {

        indicatorArrow.transform.position = CalculateGUIPosition(cellCoordinates, orientation);
        
        if(orientation == Vector3.left) 
        {
            indicatorArrow.transform.eulerAngles = new Vector3(0, 0, 180);
        } else if(orientation == Vector3.right) 
        {
            indicatorArrow.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        indicatorArrow.SetActive(true);
    }
    
    private void DisableIndicatorArrow() {
        indicatorArrow.SetActive(false);
    }

    private void EnablePlacementLimit(Vector3 cellCoordinates, Vector3 scale) {
        
        // The position uses no orientation offset, while the scale is a size in GUI space.
        this.placementCollider.transform.position = CalculateGUIPosition(cellCoordinates, Vector3.zero);
        this.placementCollider.transform.localScale = scale;
        this.placementCollider.SetActive(true);
    }
    
    private void DisablePlacementLimit() {
        this.placementCollider.SetActive(false);    
    }

    private void SetInteractionLimitEnabled(bool isEnabled) {
        
        this.interactionCollider.SetActive(isEnabled);
    
    }

    /// <summary>
    /// Clears any selection, shows the slide whose GameObject name matches, pauses, puts the
    /// placement collider at cell (5,3,3) at one cell's size and shows the continue and skip
    /// buttons. The name must match an instantiated slide, because Find returns null otherwise.
    /// </summary>
    private void DisplayInfoSlide(string infoSlideName) {
        
        if(SelectionManager.GetSelectedItem() != 0) {
            SelectionManager.Deselect();
        }
        
        this.currentInfoSlide = infoSlides.Find(slide => slide.gameObject.name == infoSlideName);
        
        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved Language the Danish
        // texture is used; any other value selects English.
        if(PlayerPrefs.GetInt("Language") == 0) {
            currentInfoSlide.renderer.material.SetTexture("_MainTex", currentInfoSlide.GetDanishTexture());
        }
        
        else {
            currentInfoSlide.renderer.material.SetTexture("_MainTex", currentInfoSlide.GetEnglishTexture());
        }

        this.currentInfoSlide.gameObject.SetActive(true);
        
        SetPauseEnabled(true);
        EnablePlacementLimit(new Vector3(5,3,3), cellScale);
        SetTutorialButtonsActive(true);
    }

    /// <summary>
    /// Uses the same steps as DisplayInfoSlide but looks the slide up by enemy type. Because the
    /// spawn handler triggers it, it can appear while TutorialFlow waits on any step.
    /// </summary>
    private void DisplayEnemySlide(Enumerators.EnemyTypes enemyType) {
    
        if(SelectionManager.GetSelectedItem() != 0) {
            SelectionManager.Deselect();
        }

        this.currentEnemySlide = enemySlides.Find(slide => slide.GetEnemyType() == enemyType);

        if(PlayerPrefs.GetInt("Language") == 0) {
            currentEnemySlide.renderer.material.SetTexture("_MainTex", currentEnemySlide.GetDanishTexture());
        }
        else {
            currentEnemySlide.renderer.material.SetTexture("_MainTex", currentEnemySlide.GetEnglishTexture());
        }

        this.currentEnemySlide.gameObject.SetActive(true);

        EnablePlacementLimit(new Vector3(5, 3, 3), cellScale);
        SetPauseEnabled(true);
        SetTutorialButtonsActive(true);
    }

    /// <summary>
    /// Does not resume the game; OnContinueClicked does that after both hide methods have run.
    /// </summary>
    private void HideInfoSlide() {
    
        if(currentInfoSlide) {
            currentInfoSlide.gameObject.SetActive(false);
        }

        DisablePlacementLimit();
        SetTutorialButtonsActive(false);
    }

    /// <summary>
    /// Runs on every continue click, including after info slides, so its SetPauseEnabled(false)
    /// also resumes the game there. Deactivating a slide that is already hidden changes nothing.
    /// </summary>
    private void HideEnemySlide() {
    
        if(currentEnemySlide) {
            currentEnemySlide.gameObject.SetActive(false);
        }

        SetPauseEnabled(false);
        DisablePlacementLimit();
        SetTutorialButtonsActive(false);
    }


    /// <summary>
    /// Negates x and y and scales all three axes by cellScale. It then subtracts the orientation,
    /// with its y scaled by 0.7, and adds a fixed offset and the GUI camera position. Example: cell
    /// (5,3,3) with zero orientation gives (-5.1, -2.142, 3.06) + (4.395, 1.47, 0) = (-0.705,
    /// -0.672, 3.06) from the camera; Vector3.right moves x one unit further, to -1.705.
    /// </summary>
    private Vector3 CalculateGUIPosition(Vector3 cellPosition, Vector3 orientation) {
        Debug.Log(orientation);
        return new Vector3(-cellPosition.x * cellScale.x, -cellPosition.y * cellScale.y, cellPosition.z * cellScale.z)

            - new Vector3(orientation.x, orientation.y * 0.7f, orientation.z)
                + new Vector3(4.395f, 1.47f, 0) + GUICamTransform.position;

    }

    private void SetClickablesEnabled(bool isEnabled) {

        // FindObjectsOfType returns only active objects present at call time, so Clickables
        // created or activated later keep their own state.
        Clickable[] clickables = (Clickable[])FindObjectsOfType(typeof(Clickable));
        Debug.Log(clickables.Length);
        foreach(Clickable clickable in clickables) {
            clickable.enabled = isEnabled;
        }
    
    }

    private void StartTutorialFlow() {
    
        StartCoroutine("TutorialFlow");
    
    }

    private IEnumerator TutorialFlow() {
        
        #region start info

        // Each info slide pauses the game; the flow continues only after a continue click, whose
        // handler hides the slide and resumes.
        DisplayInfoSlide("GeneralGamePlaySlide");
        yield return StartCoroutine("WaitForContinueClicked");

        DisplayInfoSlide("SplashTowerSlide");
        yield return StartCoroutine("WaitForContinueClicked");

        // The arrow and the collider sit on the warrior menu icon, and the step ends when
        // TowerMenuDisplay reports an icon of that tower type.
        EnableIndicatorArrow(new Vector3(-1.08f, -0.05f, 3), Vector3.right);
        EnablePlacementLimit(new Vector3(-1.08f, -0.05f, 4), this.menuIconScale);
        yield return StartCoroutine(WaitForTowerMenuSelection(Enumerators.TowerTypes.WARRIOR));
        
        SetPauseEnabled(false);

        EnableIndicatorArrow(new Vector3(7 + cellOffsetZ, 1.5f, 3), Vector3.right);
        // The collider covers a block 2 cells wide and 3 high: (1.02*2, 0.714*3, 1.02) = (2.04,
        // 2.142, 1.02) GUI units.
        EnablePlacementLimit(new Vector3(6.5f + cellOffsetZ, 1, 4), new Vector3(this.cellScale.x*2, this.cellScale.y*3, this.cellScale.z));
        // Each call clears lastPlacedTower first, so these three steps need three separate
        // placement events: two reporting level one warriors, then one reporting level two.
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.WARRIOR, Enumerators.UpgradeLevels.LEVEL_ONE));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.WARRIOR, Enumerators.UpgradeLevels.LEVEL_ONE));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.WARRIOR, Enumerators.UpgradeLevels.LEVEL_TWO));

        DisableIndicatorArrow();
        DisablePlacementLimit();

        // The interaction collider is on during the delays and while a wave runs, and off when the
        // player must start the next wave.
        SetInteractionLimitEnabled(true);

        yield return new WaitForSeconds(this.generalDelay);
        
        EnableIndicatorArrow(new Vector3(10.7f, -1.75f, 3), Vector3.left);
        EnablePlacementLimit(new Vector3(10.7f, -1.75f, 4), this.nextWaveScale);
        SetInteractionLimitEnabled(false);
        
        // Reads the second entry of the wave sequence, so the wave manager must hold at least two
        // waves.
        Wave.showSkipButton(waveManager.getWaveSequence()[1]);

        // Ends on the first Wave.onWaveStart event after this call.
        yield return StartCoroutine("WaitForNextWaveStartedClicked");

        SetInteractionLimitEnabled(true);

        DisableIndicatorArrow();
        DisablePlacementLimit();

        yield return StartCoroutine("WaitForWaveCompleted");
        yield return new WaitForSeconds(this.generalDelay);

        SetInteractionLimitEnabled(false);
        #endregion

        #region piercing tower

        DisplayInfoSlide("PiercingTowerSlide");
        yield return StartCoroutine("WaitForContinueClicked");

        EnableIndicatorArrow(new Vector3(-1.62f, -0.05f, 3), Vector3.right);
        EnablePlacementLimit(new Vector3(-1.62f, -0.05f, 4), this.menuIconScale);
        yield return StartCoroutine(WaitForTowerMenuSelection(Enumerators.TowerTypes.MAGE));
        
        SetPauseEnabled(false);

        EnableIndicatorArrow(new Vector3(4.5f + cellOffsetZ, 5, 3), Vector3.right);
        EnablePlacementLimit(new Vector3(3.5f + cellOffsetZ, 4, 4), new Vector3(this.cellScale.x * 2, this.cellScale.y * 3, this.cellScale.z));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.MAGE, Enumerators.UpgradeLevels.LEVEL_ONE));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.MAGE, Enumerators.UpgradeLevels.LEVEL_ONE));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.MAGE, Enumerators.UpgradeLevels.LEVEL_TWO));

        DisableIndicatorArrow();
        DisablePlacementLimit();

        SetInteractionLimitEnabled(true);

        yield return new WaitForSeconds(this.generalDelay);

        // From here on, the flow starts waves itself instead of waiting for the player.
        WaveManager.skipToNextWave();

        yield return StartCoroutine("WaitForWaveCompleted");
        yield return new WaitForSeconds(this.generalDelay);
        
        SetInteractionLimitEnabled(false);

        #endregion

        #region status tower

        DisplayInfoSlide("StatusTowerSlide");
        yield return StartCoroutine("WaitForContinueClicked");

        EnableIndicatorArrow(new Vector3(-2.16f, -0.1f, 3), Vector3.right);
        EnablePlacementLimit(new Vector3(-2.16f, -0.1f, 4), menuIconScale);
        yield return StartCoroutine(WaitForTowerMenuSelection(Enumerators.TowerTypes.STATUS));

        SetPauseEnabled(false);

        // Vector3.left adds one unit to the arrow's x in CalculateGUIPosition and flips the arrow
        // to point the other way.
        EnableIndicatorArrow(new Vector3(7 + cellOffsetZ, 4f, 3), Vector3.left);
        EnablePlacementLimit(new Vector3(8 + cellOffsetZ, 3.5f, 4), new Vector3(cellScale.x * 3, cellScale.y * 2, cellScale.z));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.STATUS, Enumerators.UpgradeLevels.LEVEL_ONE));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.STATUS, Enumerators.UpgradeLevels.LEVEL_ONE));
        yield return StartCoroutine(WaitForTowerPlaced(Enumerators.TowerTypes.STATUS, Enumerators.UpgradeLevels.LEVEL_TWO));

        DisableIndicatorArrow();
        DisablePlacementLimit();
        
        SetInteractionLimitEnabled(true);
        
        yield return new WaitForSeconds(this.generalDelay);

        WaveManager.skipToNextWave();

        yield return StartCoroutine("WaitForWaveCompleted");
        yield return new WaitForSeconds(this.generalDelay);

        SetInteractionLimitEnabled(false);

        #endregion

        #region destroy

        // The sell and free play steps need only a continue click, with no player action in
        // between.
        DisplayInfoSlide("SellTowerSlide");
        yield return StartCoroutine("WaitForContinueClicked");

        SetPauseEnabled(false);

        #endregion

        #region free play

        DisplayInfoSlide("FreePlaySlide");
        yield return StartCoroutine("WaitForContinueClicked");

        SetPauseEnabled(false);

        #endregion

        #region pause

        DisplayInfoSlide("PauseButtonSlide");
        yield return StartCoroutine("WaitForContinueClicked");

        SetPauseEnabled(false);

        yield return new WaitForSeconds(this.generalDelay);

        WaveManager.skipToNextWave();

        yield return StartCoroutine("WaitForWaveCompleted");
        yield return new WaitForSeconds(this.generalDelay);

        
        #endregion

        #region items

        DisplayInfoSlide("ItemSlide1");
        yield return StartCoroutine("WaitForContinueClicked");

        SetPauseEnabled(false);

        DisplayInfoSlide("ItemSlide2");
        yield return StartCoroutine("WaitForContinueClicked");

        SetPauseEnabled(false);

        yield return new WaitForSeconds(this.generalDelay);

        WaveManager.skipToNextWave();

        // Here the delay comes before the wave wait, and the next wave starts as soon as this one
        // completes, with no wait for it.
        yield return new WaitForSeconds(this.generalDelay);
        yield return StartCoroutine("WaitForWaveCompleted");

        WaveManager.skipToNextWave();
        #endregion

        yield return new WaitForSeconds(this.generalDelay);
        
        #region ability

        // Charges the SunbeamAbility found on the SelectionManager instance before its slide is
        // shown.
        SelectionManager.GetInstance().GetComponent<SunbeamAbility>().chargeAbility(10);

        DisplayInfoSlide("AbilitySlide");
        yield return StartCoroutine("WaitForContinueClicked");

        SetPauseEnabled(false);

        yield return StartCoroutine("WaitForWaveCompleted");

        #endregion
        
        #region highscore

        DisplayInfoSlide("HighscoreSlide");
        yield return StartCoroutine("WaitForContinueClicked");

        SetPauseEnabled(false);

        #endregion
    
        yield break;
    }

    /// <summary>
    /// Clearing the flag first drops earlier clicks, including the click that closed an enemy slide
    /// while the flow waited on another step.
    /// </summary>
    IEnumerator WaitForContinueClicked() {
        
        continueWasClicked = false;

        while(!continueWasClicked) {
            yield return null;
        }

    }


    /// <summary>
    /// Placements of another type or level do not end the wait; it polls until the latest placement
    /// matches both.
    /// </summary>
    IEnumerator WaitForTowerPlaced(Enumerators.TowerTypes towerType, Enumerators.UpgradeLevels towerLevel) {

        lastPlacedTower = null;

        while(lastPlacedTower == null || lastPlacedTower.GetTowerType() != towerType || lastPlacedTower.GetTowerLevel() != towerLevel) {
            yield return null;
        }
    }

    /// <summary>
    /// Unlike most waiters it does not clear currentSelection, so a selection that already matches
    /// ends it on the first check.
    /// </summary>
    IEnumerator WaitForTowerSelected(Enumerators.TowerTypes towerType, Enumerators.UpgradeLevels towerLevel) {
    
        while(currentSelection == null || currentSelection.selectedTower == null || currentSelection.selectedTower.GetTowerType() != towerType 
            || currentSelection.selectedTower.GetTowerLevel() != towerLevel) {
        
            yield return null;
        
        }
    
    }


    IEnumerator WaitForTowerMenuSelection(Enumerators.TowerTypes towerType) {

        lastTowerMenuSelected = null;

        while(lastTowerMenuSelected == null || lastTowerMenuSelected.GetTowerType() != towerType) {
            yield return null;
        }

    }    

    IEnumerator WaitForWaveCompleted() {

        isWaveCompleted = false;

        while(!isWaveCompleted) {
            yield return null;
        }

    }
    
    IEnumerator WaitForNextWaveStartedClicked() {

        isWaveStarted = false;

        while(!isWaveStarted) {
            yield return null;
        }

    }

    IEnumerator WaitForSellSelected() {

        // currentSelection is not cleared first; the wait ends once the selected tower's type is
        // DESTROY_TOWER.
        while(currentSelection == null || currentSelection.selectedTower == null || currentSelection.selectedTower.GetTowerType() != Enumerators.TowerTypes.DESTROY_TOWER) {
            yield return null;
        }

    }
    
    IEnumerator WaitForTowerSold() {

        // Any sale after this call ends the wait, whatever the tower.
        lastSoldTower = null;

        while(lastSoldTower == null) {

            yield return null;
        }
    
    }

    /// <summary>
    /// Resets the score manager and raises returnToMapEvent before loading the Menu scene
    /// asynchronously; the coroutine ends when the load completes.
    /// </summary>
    private IEnumerator LoadMenuLevel() {

        scoreManager.ResetLevel();
        ScoreManager.returnToMapEvent();
        async = Application.LoadLevelAsync("Menu");
        
        yield return async;
    
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay stalls while another slide keeps the game
    /// paused.
    /// </summary>
    private IEnumerator DisplayEnemySlideDelayed(Enemy enemySpawned) {
    
        yield return new WaitForSeconds(this.enemySlideDelay);

        DisplayEnemySlide(enemySpawned.GetEnemyType());

    }

    private void OnTowerPlaced(Tower tower) {
    
        lastPlacedTower = tower;
    
    }

    private void OnTowerSold(Tower tower) {
    
        lastSoldTower = tower;
    
    }
    
    private void OnUnitSpawned(GameObject enemyObject) {
            
        Enemy enemy = enemyObject.GetComponent<Enemy>();

        // Each type shows at most one slide: its first spawn starts the delayed display and
        // removes the type, so later spawns of it find nothing.
        if(alertEnemyTypes.Contains(enemy.GetEnemyType())) {
            
            StartCoroutine("DisplayEnemySlideDelayed", enemy);
            alertEnemyTypes.Remove(enemy.GetEnemyType());
        }
    }
    
    private void OnWaveCompleted(Wave wave) {
    
        isWaveCompleted = true;
    
    }

    private void OnWaveStarted(Wave wave) {
        isWaveStarted = true;
    }

    private void OnTowerMenuSelected(GameObject towerMenuObject) {
        
        // Only the latest icon is kept; WaitForTowerMenuSelection compares its tower type.
        this.lastTowerMenuSelected = towerMenuObject.GetComponent<TowerIcon>();

    }

    private void OnSomethingSelected(SelectedObject newSelection) {

        Debug.Log(newSelection.selectedTower.GetTowerType());
        Debug.Log(newSelection.selectedTower.GetTowerLevel());
        currentSelection = newSelection;
    
    }

    /// <summary>
    /// Sets the flag, hides both slides and then resumes. Hiding also disables the placement
    /// collider and the tutorial buttons until the next slide shows them.
    /// </summary>
    private void OnContinueClicked() {
    
        continueWasClicked = true;
        HideInfoSlide();
        HideEnemySlide();

        SetPauseEnabled(false);
    }
    
    private void OnSkipClicked() {
            
        // Resumes through the menu manager before starting the Menu load.
        SetPauseEnabled(false);
        StartCoroutine("LoadMenuLevel");
    
    }
    
    /// <summary>
    /// These only track the menu manager's pause events; SetPauseEnabled reads Time.timeScale
    /// instead.
    /// </summary>
    private void OnPause() {
        isPaused = true;
    }
    
    private void OnResume() {
        isPaused = false;
    }

    
}
