/*
 * Keeps prefab lists and pools of deactivated tower objects, each split into a normal set and a
 * sketched set. On lookup the isPaused flag chooses the set. addTowerToPool sorts a returned tower
 * by its own sketched flag instead. getTowerFromPool hands out and removes a pooled match,
 * returning null when none is pooled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerPool : MonoBehaviour
{
    [SerializeField]
    GameObject towerRadius;
    [SerializeField]
    List<Tower> availableTowers = new List<Tower>();
	[SerializeField]
	List<Tower> sketchTowers = new List<Tower>();
    List<GameObject> towerPool = new List<GameObject>();
	List<GameObject> sketchObjectPool = new List<GameObject>();

    /// <summary>
    /// Returns the first prefab of that type and level from the sketch list when isPaused,
    /// otherwise from the normal list, or null when none matches.
    /// </summary>
    public Tower searchThroughTheAvailableTowerList(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level, bool isPaused)
    {
		if (!isPaused) {
			for (int i = 0; i < availableTowers.Count; i++) {
				if (availableTowers [i].GetTowerType () == type && availableTowers [i].GetTowerLevel () == level) {
					return availableTowers [i];
				}
			}
		} else {
			for (int i = 0; i < sketchTowers.Count; i++) {
				if (sketchTowers [i].GetTowerType () == type && sketchTowers [i].GetTowerLevel () == level) {
					return sketchTowers [i];
				}
			}
		}
        return null;
    }

    public GameObject getTowerFromPool(Enumerators.TowerTypes type, Enumerators.UpgradeLevels level, bool isPaused)
    {
		if (!isPaused) {
			for (int i = 0; i < towerPool.Count; i++) {
				Tower current = (Tower)towerPool [i].GetComponent (typeof(Tower));
				if (current.GetTowerType () == type && current.GetTowerLevel () == level) {
					GameObject result = towerPool [i];
					// Removing the entry keeps one object from being handed out twice before it is
					// returned.
					towerPool.RemoveAt (i);
					return result;
				}
			}
		} else {
			for (int i = 0; i < sketchObjectPool.Count; i++) {
				Tower current = (Tower)sketchObjectPool [i].GetComponent (typeof(Tower));
				if (current.GetTowerType () == type && current.GetTowerLevel () == level) {
					GameObject result = sketchObjectPool [i];
					sketchObjectPool.RemoveAt (i);
					return result;
				}
			}
		}
        return null;
    }

    public void addTowerToPool(GameObject tower, bool isPaused)
    {
        // Pooled towers are stored inactive.
        tower.SetActive(false);
		if (!tower.GetComponent<Tower>().GetIsSketched ()) {
			towerPool.Add (tower);
		} else {
			sketchObjectPool.Add (tower);
		}
    }

    public GameObject GetTowerRadius()
    {
        return towerRadius;
    }

    /// <summary>
    /// Counts active entries in the normal pool only; the sketch pool is not counted.
    /// </summary>
    public int GetTowerCount() {
        int count = 0;
        for (int i = 0; i < towerPool.Count; i++) {
            if (towerPool[i].activeSelf) {
                count++;
            }
        } 
        return count;
    }
}
