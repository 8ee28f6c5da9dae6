/*
 * Supplies tower GameObjects for one cell and checks whether a tower is affordable. A tower is
 * taken from the grid's TowerPool first, and is instantiated from the pool's available-tower list
 * only when the pool returns none. The MenuManager pause state is passed to the pool, and objects
 * handed out while paused are collected in pauseTowerList. ReplaceSketchedTower swaps a tower for
 * a fresh one of the same type and level and returns the old one to the pool. The merge hint
 * stores a target cell and animates the tower until DisableMergableTowards clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is the manager for the (mergable) tower on a cell. The mergable Variable is set when a tower is mergable and starts the animation to indicate that. The cell also checks for the gold.
/// </summary>
public class CellTowerManager : MonoBehaviour
{
    public delegate void NoMoneyDelegate();
    /// <summary>
    /// Static, so listeners get it from any cell; raised only by CheckForGold.
    /// </summary>
    public static event NoMoneyDelegate NoMoney;

    private Grid gridManager;
    private MenuManager pause;
    private bool isPaused = false;
    private TowerPool towerPool;

    [SerializeField] private List<Tower> availableTowers = new List<Tower>();
    /// <summary>
    /// Collects each tower object handed out while paused.
    /// </summary>
    private List<GameObject> pauseTowerList = new List<GameObject>();

    /// <summary>
    /// Non-null only while a merge hint is shown; MergeAnimation loops as long as it is set.
    /// </summary>
    private Cell mergableTowards = null;

    private ScoreManager scoreManager;
    // Use this for initialization
    void Start()
    {
        scoreManager = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
        gridManager = (Grid)FindObjectOfType(typeof(Grid));
        towerPool = gridManager.GetComponent<TowerPool>();

        mergableTowards = null;

        pause = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<MenuManager>();
        if (pause == null)
        {
            Debug.LogError("No pause manager found!");
        }

        pause.onPause += onPause;
        pause.onResume += onResume;

    }




    private void onPause()
    {
        isPaused = true;
    }

    private void onResume()
    {
        isPaused = false;
    }

    /// <summary>
    /// The pool is asked first, with the current pause state. Only when it returns null is a new
    /// copy instantiated at the cell position. The Tower component is enabled on the returned
    /// object either way.
    /// </summary>
    public GameObject InstantiateTower(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level, Transform cell)
    {
        GameObject cloneGame = towerPool.getTowerFromPool(type, level, isPaused);
        
        if (cloneGame != null)
        {
           
            cloneGame.transform.position = cell.position;
        }
        else
        {
            Tower tower = towerPool.searchThroughTheAvailableTowerList(type, level, isPaused);
            if(tower != null)
            {
                cloneGame = (GameObject)Instantiate(tower.gameObject, cell.position, Quaternion.identity);
            }
            else
            {
                Debug.LogError("Not a known/available tower type! Add it to the list on the cell prefab!");
            }
            
        }
        if(isPaused)
        {
            pauseTowerList.Add(cloneGame);
        }
        cloneGame.GetComponent<Tower>().enabled = true;
        return cloneGame;
    }

    /// <summary>
    /// Looks up a replacement with pause set to false, then returns the old object to the pool. The
    /// replacement is returned inactive so buildAfterPause can reveal it after its wait.
    /// </summary>
    public GameObject ReplaceSketchedTower(GameObject obj)
    {
        Tower tower = obj.GetComponent<Tower>();

        GameObject cloneGame = towerPool.getTowerFromPool(tower.GetTowerType(), tower.GetTowerLevel(), false);

        if (cloneGame != null)
        {

            cloneGame.transform.position = obj.transform.position;
        }
        else
        {
            Tower toCreate = towerPool.searchThroughTheAvailableTowerList(tower.GetTowerType(), tower.GetTowerLevel(), false);

            if (toCreate != null)
            {
                cloneGame = (GameObject)Instantiate(toCreate.gameObject, obj.transform.position, Quaternion.identity);
            }
            else
            {
                Debug.LogError("Not a known/available tower type! Add it to the list on the cell prefab!");
            }

        }
        towerPool.addTowerToPool(obj, true);
        cloneGame.SetActive(false);
        return cloneGame;
    }


    #region MergableHints

    public Cell GetMergableTowards()
    {
        return mergableTowards;
    }

    public void EnableMergableTowards(Cell mergableTowards)
    {
        this.mergableTowards = mergableTowards;
        StartCoroutine("MergeAnimation");
    }

    public void DisableMergableTowards()
    {
        mergableTowards = null;
    }

    /// <summary>
    /// Swings the tower between its cell and a quarter of the way toward the target.
    /// PingPong(totalTime / 3, 0.25) reaches 0.25 after 0.75 seconds of real time, so one swing
    /// there and back takes 1.5 seconds. When the hint ends, the tower snaps back to the cell.
    /// </summary>
    private IEnumerator MergeAnimation()
    {
        GameObject towerObject = GetComponentInChildren<Tower>().gameObject;

        float totalTime = 0.0f;
        float rate = 1.0f / 3.0f;

        float lastTime = Time.realtimeSinceStartup;

        while (mergableTowards != null)
        {
            totalTime += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;

            towerObject.transform.position = Vector3.Lerp(gameObject.transform.position, mergableTowards.gameObject.transform.position, Mathf.PingPong(totalTime * rate, 0.25f));
            yield return null;
        }
        towerObject.transform.position = gameObject.transform.position;
    }
    #endregion

    /// <summary>
    /// Affordable when cost is at most the current gold; for example, cost 50 with gold 50 returns
    /// true. NoMoney fires only when the checked type and level match the selected tower, so checks
    /// for other towers stay silent.
    /// </summary>
    public bool CheckForGold(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level)
    {
        TowerPropertyManager towerProperty = GameObject.FindGameObjectWithTag ("TowerPropertyManager").GetComponent<TowerPropertyManager>();
        if (towerProperty.GetTowerCost(type, level) <= scoreManager.GetLevelScore().GetGold())
        {
            return true;
        }
        else
        {
            if (SelectionManager.GetSelectedTower().GetTowerType() == type && SelectionManager.GetSelectedTower().GetTowerLevel() == level)
            {
                NoMoney();
            }
            return false;
        }
    }

    /// <summary>
    /// Finds the object tagged TowerPropertyManager on every call and returns its cost for the
    /// given type and level.
    /// </summary>
    public int GetTowerCost(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level)
    {
        TowerPropertyManager towerProperty = GameObject.FindGameObjectWithTag("TowerPropertyManager").GetComponent<TowerPropertyManager>();
        return towerProperty.GetTowerCost(type, level);

    }
}
