/*
 * Handles clicks on one grid cell. With a tower type selected, it checks gold and placement, takes
 * a tower object from this cell's CellTowerManager, records it and tells the grid's TowerMerge.
 * With demolish selected, it sells the tower, returns it to the pool and tells the
 * PathFindingManager. With the crystal item, it asks the merger for a crystal merge and spends
 * meta currency. MenuManager pause and resume events drive isPaused; a tower placed while paused
 * sets pauseBuild, so resuming runs buildAfterPause, which hides the tower for its build time and
 * then shows it. The merger calls placeUpgradedTower and RemoveTowerForMerge, and its
 * towerUpgraded event sets upgraded.
 */
using UnityEngine;

/// <summary>
/// This class manages the build process on a cell. It checks if a new tower can be placed and notifies the TowerMerge (merger) if something was build.
/// </summary>

public class Cell : MonoBehaviour
{
    #region Serialized private
    /// <summary>
    /// Awake sets this and isBuildable to true, so inspector values are replaced at startup.
    /// </summary>
    [SerializeField] private bool isMoveable;
    [SerializeField] private bool isBuildable;
    #endregion

    #region Private Fields
    private MenuManager pause;
    private bool isPaused = false;
    private bool building = false;
    /// <summary>
    /// Set when the merger reports an upgrade at this cell's index and cleared on removal;
    /// buildAfterPause uses it to choose which wait time to use.
    /// </summary>
    private bool upgraded = false;
    /// <summary>
    /// Set when a tower is placed while paused; onResume starts buildAfterPause only when it is
    /// true, and removal clears it.
    /// </summary>
    private bool pauseBuild = false;

    /// <summary>
    /// Seconds left of the current build animation, counted down in Update until it is zero or
    /// below.
    /// </summary>
    private float buildAnimationSpeed = 0.0f;
    private float initialBuildAnimationSpeed = 0.0f;

    /// <summary>
    /// Sum of finalBuildTime for upgrades placed while paused. For example, upgrades of 1.5 and 2.0
    /// give 3.5, which is passed to the merger and waited by buildAfterPause when upgraded is set.
    /// </summary>
    private float pauseAnimationSpeed = 0.0f;

    [SerializeField] private bool placedTower = false;
    private TowerPool towerPool;

    private Clickable clickable;
    private PathFindingManager pathFindingManager;
    private TowerMerge merger;

    private ScoreManager scoreManager;
    /// <summary>
    /// A null value marks the cell as empty for the build and crystal branches of OnClick.
    /// </summary>
    [SerializeField] private Tower TowerOnCell = null;
    public GameObject objectOnCell;

    /// <summary>
    /// Set by SetGridIndex and compared with indices the merger reports in towerUpgraded.
    /// </summary>
    private IndexCoordinate gridIndex;
    public Cell nextCell;
    private Cell[] neighbours;

    private Grid gridManager;
    private CellTowerManager towerManager;
    private MetaCurrencyManager metaCurrency;
    private Shop shopManager;
    private TowerPlacement placement;
    private bool useMouse = false;
    private ScoreManager scoremanager;
    private GameObject cloud;
    #endregion

    #region Static Fields
    public delegate void mergerEventDelegate(Vector3 position, Enumerators.UpgradeLevels towerLevel);
    /// <summary>
    /// Raised by placeUpgradedTower with this cell's position and the level of the new tower.
    /// </summary>
    public static event mergerEventDelegate mergerEvent;
    /// <summary>
    /// Shared by all cells and only incremented, and only when GA_Enable.GAEnable is set, to report
    /// the tower count in analytics.
    /// </summary>
    public static int towerCount = 0;
    #endregion
    #region Public Methods

    private Renderer display;
    private bool fourPlus = false;
    /// <summary>
    /// Holds int.MaxValue until SetPathDistance assigns a real distance.
    /// </summary>
    private int pathDistance = int.MaxValue;
    /// <summary>
    /// The object found as Grid must also carry TowerPool, TowerMerge and TowerPlacement, and an
    /// object tagged PathFindingManager must exist, because their lookups are used without checks.
    /// </summary>
    private void Awake()
    {
        metaCurrency = (MetaCurrencyManager) Object.FindObjectOfType(typeof(MetaCurrencyManager));
        shopManager = (Shop) Object.FindObjectOfType(typeof(Shop));
  

        isMoveable = true;
        isBuildable = true;
        clickable = GetComponent<Clickable>();

        if (clickable != null)
        {
            clickable.OnClick += OnClick;
        }

        gridManager = (Grid)FindObjectOfType(typeof(Grid));
        towerPool = gridManager.gameObject.GetComponent<TowerPool>();

    

        merger = gridManager.GetComponent<TowerMerge>();
        merger.towerUpgraded += towerUpgraded;
        placement = gridManager.GetComponent<TowerPlacement>();

        // Four empty slots until SetNeighbours replaces the array.
        neighbours = new Cell[4];



        pathFindingManager = GameObject.FindGameObjectWithTag("PathFindingManager").GetComponent<PathFindingManager>();

        
    }

    /// <summary>
    /// Pause subscriptions go through the object tagged MenuManager; towerManager must sit on this
    /// same GameObject because OnClick and the placement methods call it.
    /// </summary>
    private void Start()
    {
        pause = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<MenuManager>();
        if (pause == null)
        {
            Debug.LogError("No pause manager found!");
        }
        pause.onPause += onPause;
        pause.onResume += onResume;

        towerManager = GetComponent<CellTowerManager>();

        

    }

    private void Update()
    {
        if (buildAnimationSpeed > 0)
        {
            buildAnimationSpeed -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Handler for the merger's towerUpgraded event; only the cell whose gridIndex matches is
    /// marked.
    /// </summary>
    private void towerUpgraded(IndexCoordinate ind)
    {
        if (ind == gridIndex)
        {
            upgraded = true;
        }
    }
    private void onPause()
    {
        isPaused = true;
    }

    /// <summary>
    /// Resuming finishes any build that was placed while paused by starting its delayed animation.
    /// </summary>
    private void onResume()
    {
        isPaused = false;

        if (pauseBuild)
        {
            StartCoroutine(buildAfterPause());
        }
    }

    /// <summary>
    /// The branches are tested in order: build when a real tower type is selected and the cell is
    /// empty and buildable, then demolish, then crystal. The crystal test also runs when a tower
    /// type is selected but the cell is occupied.
    /// </summary>
    private void OnClick()
    {

        if (SelectionManager.GetSelectedTower().GetTowerType() != Enumerators.TowerTypes.NONE && SelectionManager.GetSelectedTower().GetTowerType() != Enumerators.TowerTypes.DESTROY_TOWER && TowerOnCell == null && isBuildable)
        {
            // Because of short-circuit evaluation, CheckPlacement runs only when gold suffices;
            // CheckForGold has already raised NoMoney if gold is short.
            if (!towerManager.CheckForGold(SelectionManager.GetSelectedTower().GetTowerType(), SelectionManager.GetSelectedTower().GetTowerLevel()) ||
                !placement.CheckPlacement(SelectionManager.GetSelectedTower().GetTowerType(), SelectionManager.GetSelectedTower().GetTowerLevel(), gridIndex, false))
            {
                // Started by name, so the red flash runs alongside the merger's failure notice.
                StartCoroutine("ShowRed");
                merger.NotifyTowerBuildFailed();
                return;
            }

            GameObject clone = towerManager.InstantiateTower(SelectionManager.GetSelectedTower().GetTowerType(), SelectionManager.GetSelectedTower().GetTowerLevel(), transform);

            if (clone != null)
            {
                

                // Both paths activate and place the tower at once; the paused path also sets
                // pauseBuild so its build animation plays after resume.
                if (!isPaused)
                {
                    clone.SetActive(true);
                    objectOnCell = clone;
                    placeTower((Tower)clone.GetComponent(typeof(Tower)));
                }
                else
                {
                    pauseBuild = true;
                    clone.SetActive(true);
                    objectOnCell = clone;
                    placeTower((Tower)clone.GetComponent(typeof(Tower)));
                }
            }



        }// end of normal tower build
        else if (SelectionManager.GetSelectedTower().GetTowerType() == Enumerators.TowerTypes.DESTROY_TOWER)
        {
            if (TowerOnCell)
            {
                if(GA_Enable.GAEnable) {
                    scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
                    GA.API.Design.NewEvent( "Demolish Used on " + scoreManager.currentLevel);
                }
                // The merger is told of the sale before RemoveTower, because RemoveTower clears
                // TowerOnCell and pools the object.
                merger.TowerSold(TowerOnCell);
                RemoveTower();
                cloud = SelectionManager.DemolishPrefab();
                Instantiate(cloud, transform.position, Quaternion.identity);
               
                // Path finding is updated after the tower is gone, so it sees the cell as free.
                pathFindingManager.TowerRemoved(this);
                
              
            } // end of Destroy
        }else if (SelectionManager.GetSelectedItem() == Enumerators.ItemTypes.CRYSTAL &&
            TowerOnCell == null && isBuildable &&
            metaCurrency.CheckCurrency(shopManager.GetItemPrice("Crystal")) &&
            merger.CrystalMerge(gridIndex))
        {
            // Reached only after the currency check passed and CrystalMerge returned true, so a
            // failed merge spends nothing.
            ItemMenu.crystalAmount--;
            metaCurrency.UseCurrency(shopManager.GetItemPrice("Crystal"));
        }
    }

    /// <summary>
    /// Fades the cell's renderer from red to grey over about half a second (speed 2.0) using real
    /// time, so Time.timeScale does not affect it. Lerp clamps progress above 1, so the final
    /// colour is grey.
    /// </summary>
    private System.Collections.IEnumerator ShowRed()
    {
        if (display == null)
        {
            display = GetComponentInChildren<Renderer>();
        }

        if (display != null)
        {
            float speed = 2.0f;
            float progress = 0.0f;

            float deltaTime = 0.0f;
            float lastTime = Time.realtimeSinceStartup;

            while (progress < 1.0f)
            {
                deltaTime = Time.realtimeSinceStartup - lastTime;

                progress += deltaTime * speed;
                lastTime = Time.realtimeSinceStartup;

                display.material.color = Color.Lerp(Color.red, Color.grey, progress);

                yield return null;
            }
        }

    }
    /// <summary>
    /// Hides the clone for the tower's animation time, then shows it and places it as a normal
    /// build.
    /// </summary>
    private System.Collections.IEnumerator buildObject(GameObject clone)
    {
        building = true;
        clone.SetActive(false);

        buildAnimationSpeed = clone.GetComponent<Tower>().GetAnimationSpeed();

        yield return new WaitForSeconds(clone.GetComponent<Tower>().GetAnimationSpeed());

        building = false;
        clone.SetActive(true);
        objectOnCell = clone;
        placeTower((Tower)clone.GetComponent(typeof(Tower)));

    }

    /// <summary>
    /// Requires objectOnCell to be set first, because the method parents it under the cell. While
    /// paused, TowerOnCell is read from objectOnCell, so the paused branch of placeUpgradedTower
    /// records the new clone and not the source tower t it passes.
    /// </summary>
    public void placeTower(Tower t)
    {
        if(GA_Enable.GAEnable) {
            towerCount++;
            scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
            GA.API.Design.NewEvent( "Number of towers on " + scoreManager.currentLevel, towerCount);
            GA.API.Design.NewEvent( t.GetTowerType() + " Tower " + t.GetTowerLevel( )+ " on " + scoreManager.currentLevel);
        }
        if (isPaused)
        {
            TowerOnCell = objectOnCell.GetComponent<Tower>();
        }
        else
        {
            TowerOnCell = t;
        }

        objectOnCell.transform.parent = transform;

        // The accumulated pause build time goes to the merger with the index; it is 0 unless
        // upgrades happened while paused.
        merger.NotifyNewTower(gridIndex, pauseAnimationSpeed);
    }

    /// <summary>
    /// Does nothing if placement fails. When not paused, four-plus stats apply at once. When
    /// paused, finalBuildTime is accumulated and four-plus stats are left to buildAfterPause.
    /// </summary>
    public void placeUpgradedTower(Tower t, float finalBuildTime, bool plusFourTower)
    {
        if (placement.CheckPlacement(t.GetTowerType(), t.GetTowerLevel(), gridIndex, false))
        {
            // Stored before the tower is created so the flag survives until it is applied,
            // possibly after a pause.
            fourPlus = plusFourTower;//removed issue of boolean being deactivated by merge - checks when towers are made now, prior to merge setting bool as false
            GameObject clone = towerManager.InstantiateTower(t.GetTowerType(), t.GetTowerLevel(), transform);
            mergerEvent(transform.position, clone.GetComponent<Tower>().GetTowerLevel());
   
            if (!isPaused)
            {
                
                clone.SetActive(true);
                objectOnCell = clone;
                placeTower((Tower)clone.GetComponent(typeof(Tower)));
                if(fourPlus)
                {
                    FourPlusStatCaller();
                }
              
            }
            else
            {
                pauseAnimationSpeed += finalBuildTime;
                pauseBuild = true;
                clone.SetActive(true);
                objectOnCell = clone;
                
                placeTower(t);
            }
        }
    }

    /// <summary>
    /// MAGE and WARRIOR set the flag on their Shooter and STATUS on its StatusTower; every type
    /// then calls SetProperties(true).
    /// </summary>
    private void FourPlusStatCaller()
    {
        switch(TowerOnCell.GetTowerType())
        {
            case Enumerators.TowerTypes.MAGE: TowerOnCell.GetComponent<Shooter>().SetFourPlusBoolean(true); break;
            case Enumerators.TowerTypes.WARRIOR: TowerOnCell.GetComponent<Shooter>().SetFourPlusBoolean(true); break;
            case Enumerators.TowerTypes.STATUS: TowerOnCell.GetComponent<StatusTower>().SetFourPlusBoolean(true); break;
        }
        TowerOnCell.SetProperties(true);
      
    }

    /// <summary>
    /// Runs once per resume with a pending build. It swaps a sketched tower for a real one, hides
    /// the tower and waits, then shows it and clears pauseBuild. WaitForSeconds uses scaled time.
    /// </summary>
    private System.Collections.IEnumerator buildAfterPause()
    {
        building = true;

        //start build animation
        transform.localScale = Vector3.one;

        if (TowerOnCell.GetIsSketched())
        {
            //replace indicator tower with animated tower
            objectOnCell = towerManager.ReplaceSketchedTower(objectOnCell);
            TowerOnCell = objectOnCell.GetComponent<Tower>();
            objectOnCell.transform.parent = transform;
        }

        // Stays hidden during the wait below; the final SetActive(true) reveals it.
        objectOnCell.SetActive(false);

        // A fresh build waits its own animation time. An upgrade waits the accumulated
        // pauseAnimationSpeed, for example 3.5 seconds after two paused upgrades of 1.5 and 2.0.
        if (!upgraded)
        {
            if(fourPlus)
            {
                FourPlusStatCaller();
            }
            buildAnimationSpeed = objectOnCell.GetComponent<Tower>().GetAnimationSpeed();
            yield return new WaitForSeconds(objectOnCell.GetComponent<Tower>().GetAnimationSpeed());
        }
        else
        {
            buildAnimationSpeed = pauseAnimationSpeed;
            yield return new WaitForSeconds(pauseAnimationSpeed);
        }

        building = false;
        pauseBuild = false;
        objectOnCell.SetActive(true);
    }


    public CellTowerManager GetTowerManager()
    {
        return towerManager;
    }

    public Tower GetTowerOnCell()
    {
        return TowerOnCell;
    }

    public GameObject GetTowerObjectOnCell()
    {
        return objectOnCell;
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void SetGridIndex(int x, int y)
    {
        gridIndex = new IndexCoordinate(x, y);
    }

    public void SetPathDistance(int pathDistance)
    {
        this.pathDistance = pathDistance;
    }

    public int GetPathDistance()
    {
        return pathDistance;
    }

    public IndexCoordinate GetGridIndex()
    {
        return gridIndex;
    }

    /// <summary>
    /// Resets the per-tower state right away, but keeps objectOnCell until MoveTower finishes
    /// sliding it and returns it to the pool.
    /// </summary>
    public void RemoveTowerForMerge(Transform goTo)
    {
        fourPlus = false;
        pauseAnimationSpeed = 0;
        upgraded = false;
        pauseBuild = false;
        TowerOnCell = null;
      
        if (objectOnCell != null)
        {
            StartCoroutine("MoveTower", goTo);
        }
    }

    /// <summary>
    /// Slides the tower toward goTo for 0.4 seconds of real time, lerping from its current position
    /// each frame, so it eases in. The factor only reaches 0.4 × 1.5 = 0.6, so the tower does not
    /// fully arrive. It is then moved back, hidden and pooled.
    /// </summary>
    private System.Collections.IEnumerator MoveTower(Transform goTo)
    {
        Vector3 originalPosition = objectOnCell.transform.position;

        float totalTime = 0.0f;

        float lastTime = Time.realtimeSinceStartup;

        float speed = 1.5f;

        while (totalTime < 0.4f)
        {
            totalTime += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            objectOnCell.transform.position = Vector3.Lerp(objectOnCell.transform.position, goTo.position, totalTime * speed);
            yield return null;
        }
        // Restored before pooling so the reused object does not keep the slid position.
        objectOnCell.transform.position = originalPosition;
       objectOnCell.SetActive(false);
        towerPool.addTowerToPool(objectOnCell, isPaused );

        objectOnCell = null;
    }


    public void RemoveTower()
    {
        fourPlus = false;
        pauseAnimationSpeed = 0;
        upgraded = false;
        pauseBuild = false;
        TowerOnCell = null;

       // Stopping by name works because RemoveTowerForMerge starts MoveTower by name; this keeps a
       // running slide from pooling an object this method has already pooled.
       StopCoroutine("MoveTower");
       
        if (objectOnCell != null)
        {
            objectOnCell.SetActive(false);
            towerPool.addTowerToPool(objectOnCell, isPaused );
        }

        objectOnCell = null;
    }

    /// <summary>
    /// Expects objectOnCell to be set.
    /// </summary>
    public void DisableTower()
    {
        objectOnCell.SetActive(false);
    }

    public void SetNeighbours(Cell[] neighbours)
    {
        this.neighbours = neighbours;
    }

    public Cell[] GetNeighbours()
    {
        return neighbours;
    }

    public PathFindingManager GetPathFindingManager()
    {
        return pathFindingManager;
    }

    /// <summary>
    /// Sets only the Tower reference and snaps it to the cell; objectOnCell is left unchanged.
    /// </summary>
    public void SetTower(Tower t)
    {
        transform.localScale = Vector3.one;

        this.TowerOnCell = t;
        if (t != null)
        {
            if (GA_Enable.GAEnable)
            {
                scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
                GA.API.Design.NewEvent("Tower Placement for " + scoreManager.currentLevel, transform.position);
            }

            t.transform.position = transform.position;
        }
    }

    public bool GetIsMoveable()
    {
        return isMoveable;
    }

    /// <summary>
    /// Returns the value just assigned.
    /// </summary>
    public bool SetIsMoveable(bool isMoveable)
    {
        return this.isMoveable = isMoveable;
    }

    public bool GetIsBuildable()
    {
        return isBuildable;
    }

    public bool SetIsBuildable(bool isBuildable)
    {
        return this.isBuildable = isBuildable;
    }

    public TowerMerge GetMerger()
    {
        return merger;
    }
    #endregion

}
