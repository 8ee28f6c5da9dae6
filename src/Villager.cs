/*
 * Walks a villager out of its house, along a short random path in front of it and back inside,
 * then reports to its VillagerManager, which deactivates it. SetHouseObject must be called before
 * the object is activated, because OnEnable reads the house to place the villager and build the
 * path. SetVillagerState plays a matching animation and, for the panic state, speeds up walking
 * until the state returns to calm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Villager : MonoBehaviour {

    private GameObject houseObject;
    private Vector3 houseFrontPosition;
    [SerializeField] private float movementSpeed;
    [SerializeField] private float panicSpeedModifier;
    [SerializeField] private List<Vector3> villagerPath;
    private Enumerators.VillagerState villagerState;
    private Animator animator;
    

    private VillagerManager villagerManager;

	// Use this for initialization
	void OnEnable () {
        animator = gameObject.GetComponentInChildren<Animator>();
        transform.position = houseObject.transform.position;
        houseFrontPosition = houseObject.transform.position + (houseObject.transform.forward * 0.4f);
        GenerateVillagerPath();
	}
	
	// Update is called once per frame
	void Update () {
        // Speed is scaled by 1 + panicSpeedModifier only while panicking: speed 1 with modifier
        // 0.5 gives 1.5 units per second.
        transform.position = Vector3.MoveTowards(transform.position, villagerPath[0], Time.deltaTime * movementSpeed * (villagerState == Enumerators.VillagerState.ALERT_SHAKE_HANDS ? (1 + panicSpeedModifier) : 1));
        gameObject.transform.LookAt(villagerPath[0]);
        // MoveTowards returns the target itself once it is within one step, so this exact
        // comparison is reached.
        if (transform.position == villagerPath[0])
        {
            TargetReached();
        }
            
	}

    #region private functions

    private void GenerateVillagerPath()
    {
        villagerPath = new List<Vector3>();
        villagerPath.Add(houseFrontPosition);
        // Integer Random.Range excludes its maximum, so 1 to 5 wander points are added, each up to
        // 0.5 units left or right of the doorstep.
        int wanderPoints = UnityEngine.Random.Range(1, 6);
        for (int i = 0; i < wanderPoints; i++)
            villagerPath.Add(houseFrontPosition + houseObject.transform.right * UnityEngine.Random.Range(-0.5f, 0.5f));
        villagerPath.Add(houseFrontPosition);
        villagerPath.Add(houseObject.transform.position);
    }

    private void TargetReached()
    {
        villagerPath.RemoveAt(0);
        // Reaching the last point, the house itself, gets the villager deactivated, so Update
        // never reads an empty path.
        if (villagerPath.Count == 0)
            villagerManager.NotifyVillagerFinished(this);
    }

    private IEnumerator UpdateAnimatorState()
    {
        yield return new WaitForSeconds(UnityEngine.Random.value);
        switch (villagerState)
        {
            case Enumerators.VillagerState.HAPPY:
                // Fires Happy1, Happy2 or Happy3.
                animator.SetTrigger("Happy" + UnityEngine.Random.Range(1, 4));
                break;
            case Enumerators.VillagerState.ALERT:
                animator.SetTrigger("Alert");
                break;
            case Enumerators.VillagerState.ALERT_SHAKE_HANDS:
                animator.SetTrigger("Alert");
                animator.SetTrigger("HandShake");
                break;
        }
        yield return new WaitForSeconds(1);
        // A second after the trigger the state goes back to CALM, which also ends the panic speed
        // boost.
        villagerState = Enumerators.VillagerState.CALM;
    }

    #endregion

    #region public functions

    public void SetHouseObject(GameObject houseObject)
    {
        this.houseObject = houseObject;
    }

    public void SetVillagerState(Enumerators.VillagerState villagerState)
    {
        this.villagerState = villagerState;
        StartCoroutine("UpdateAnimatorState");
    }

    public void SetVillagerManager(VillagerManager villagerManager)
    {
        this.villagerManager = villagerManager;
    }


    #endregion
}
