/*
 * Keeps a fixed pool of villagers, sends an idle one out of a random house every spawnInterval,
 * and takes it back when it reports its walk is done. A villager counts as free whenever its
 * GameObject is inactive.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class VillagerManager : MonoBehaviour
{

    [SerializeField] private Villager villagerObject;
    [SerializeField] private float spawnInterval;

    private List<Villager> villagerPool;
    private List<GameObject> houses;

    // Use this for initialization
    void Start()
    {
        villagerPool = new List<Villager>();
        InitializeHouseList();
        InitializeVillagers(20);
        // First activation comes after spawnInterval seconds and then repeats at that interval;
        // when every villager is out, that tick does nothing.
        InvokeRepeating("ActivateVillager", spawnInterval, spawnInterval);

    }

    private void OnEnable()
    {
        Enemy.onEnemyReachedGoal += OnEnemyReachedGoal;
    }

    private void OnDisable()
    {
        Enemy.onEnemyReachedGoal -= OnEnemyReachedGoal;
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    #region private functions

    private void ActivateVillager()
    {        
        Villager villager = GetVillagerFromPool();
        if (villager == null)
            return;
        GameObject house = houses[UnityEngine.Random.Range(0, houses.Count)];
        villager.SetHouseObject(house);
        // The house is set before activation because Villager.OnEnable reads it.
        villager.gameObject.SetActive(true);
    }

    private void DeactivateVillager(Villager villager)
    {
        villager.gameObject.SetActive(false);
    }

    public void NotifyVillagerFinished(Villager villager)
    {
        DeactivateVillager(villager);
    }

    /// <summary>
    /// Each villager currently out panics, and one pooled villager is destroyed and dropped for
    /// good: starting from 20, after 3 enemies reach the goal 17 remain, and once the pool is empty
    /// only the panic part runs.
    /// </summary>
    private void OnEnemyReachedGoal(Enemy enemy)
    {
        foreach (Villager villager in villagerPool)
            if (villager.gameObject.activeSelf)
                villager.SetVillagerState(Enumerators.VillagerState.ALERT_SHAKE_HANDS);

        if (villagerPool.Count > 0)
        {
            Destroy(villagerPool[0].gameObject);
            villagerPool.RemoveAt(0);
        }
    }

    private Villager GetVillagerFromPool()
    {
        Villager villager = villagerPool.Find(x => x.gameObject.activeSelf == false);
        return villager;
    }

    private Villager InstantiateVillager()
    {
        Villager villager = ((GameObject)Instantiate(villagerObject.gameObject)).GetComponent<Villager>();

        villager.SetVillagerManager(this);
        return villager;
    }

    private void InitializeHouseList()
    {
        houses = new List<GameObject>(GameObject.FindGameObjectsWithTag("SmallHouse"));
    }

    private void InitializeVillagers(int villagerAmount)
    {
        for (int i = 0; i < villagerAmount; i++)
        {
            Villager villager = InstantiateVillager();
            villagerPool.Add(villager);
        }
    }
    #endregion
}
