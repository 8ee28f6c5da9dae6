/*
 * Slows every enemy in the enemy manager's active pool for freezeTime seconds, then hands itself
 * back to the selection manager's pool. Freeze starts a coroutine that adds a status effect keyed
 * by this instance's ID, hides the vase after the 2.07-second animation, waits out the rest of the
 * freeze, then removes the same keyed effect. OnEnable shows the hidden visuals again when a
 * pooled instance is reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalFreeze : Item {
	private EnemyManager enemyManager;
	private List<GameObject> activePool;
    public float freezeTime;
	public float freezeSpeedPercentage;
	public static int ID = 30000;
	private int myID;
	private ScoreManager scoreManager;
	private DestroyEffect destroyAnimation;
	private GameObject vaseObject;
	private Animator anim;
	private float animationLength = 2.07f;
	private bool initialized = false;

	void Awake() {
		// The static counter starts at 30000 and each instance takes the next value, so the first
		// one gets 30001; RemoveStatusEffect later strips only this freeze's own effect.
		myID = ++ID;
		type = Enumerators.ItemTypes.FREEZE;
		destroyAnimation = GetComponentInChildren<DestroyEffect>();
		if (destroyAnimation == null)
			Debug.LogError("Did not work");
		anim = destroyAnimation.GetComponentInChildren<Animator>();
		vaseObject = GameObject.Find("vase_anim2");
		if (vaseObject == null)
			Debug.LogError ("Did not find the animator");
	}	

	void OnEnable() {
		if (!destroyAnimation.gameObject.activeSelf)
			destroyAnimation.gameObject.SetActive (true);
		if (!vaseObject.gameObject.activeSelf)
			vaseObject.SetActive (true);
	}

    private IEnumerator globalFreezeCouritine() {
		if(!initialized) {
			enemyManager = GameObject.FindGameObjectWithTag("EnemyManager").GetComponent<EnemyManager>();	
			activePool = enemyManager.getActivePool();
			initialized = true;
		}

		if (GA_Enable.GAEnable) {
			scoreManager = GameObject.FindGameObjectWithTag ("ScoreManager").GetComponent<ScoreManager> ();
			GA.API.Design.NewEvent ("Number of Enemies Freezed on " + scoreManager.currentLevel, activePool.Count);
		}

		for(int i=0; i<activePool.Count; i++) {
			activePool[i].GetComponent<Enemy>().AddStatusEffect(freezeSpeedPercentage, 1.0f, myID);
		}
		yield return new WaitForSeconds (animationLength);
		vaseObject.SetActive (false);
		// Waits only the remainder, so the effects are removed freezeTime seconds after they were
		// added.
		yield return new WaitForSeconds(freezeTime-animationLength);

		for(int i=0; i<activePool.Count; i++) {
			activePool[i].GetComponent<Enemy>().RemoveStatusEffect(myID);
		}

		SelectionManager.poolSelectedObject(this);
	}

	public void Freeze() {
		StartCoroutine(globalFreezeCouritine());
	}
}
