/*
 * Stores tower-merge energy as power from 0 to 10, plus up to 8 full charges, and spends it on a
 * damaging beam. Each merge spawns an orb that flies from the merge point to the power-up button;
 * on arrival it adds points by tower level through chargeAbility. While the beam is active,
 * useAbility ticks four times a second: it drains power, breaks charges when power runs out, and
 * damages enemies around the held object until it is deactivated or empty. The button's charge
 * icons and cutoff shader value mirror the stored energy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SunbeamAbility : MonoBehaviour {
	[SerializeField]
	const float maxPower = 10f;
	const int maxCharges = 8;
	const float updatesPerSecond = 4;

	[SerializeField]
	private float sunbeanRadious;
	[SerializeField]
	private float comsumptionPerSecond;
	[SerializeField]
	private float damagePerSecond;
	[SerializeField]
	private float percentIncreasePerCharge;
	private Camera GUIcam;
	private Camera gameCam;
	[SerializeField]
	private GameObject prefab;

	[SerializeField]
	private int pointsGainedLvl12=1;
	[SerializeField]
	private int pointsGainedLvl23=3;
	[SerializeField]
	private int pointsGainedLvl34=9;
	[SerializeField]
	private int pointsGainedLvl45=27;

	private int charges = 0;
	private float power = 0;
	private List<GameObject> chargesList = new List<GameObject>();
	private float damageWhenActive;
	private GameObject towerPowerUpButton;
	private bool initialized = false;
	private bool onUse = false;
	private Enumerators.UpgradeLevels towerLevel;

	public delegate void sunBeamActivationEvent(bool isActivated);
	public static event sunBeamActivationEvent OnSunBeamActivation;
	public delegate void sunEnergySpawnedEvent(ObjectMovement sunEnergyObject);
	public static event sunEnergySpawnedEvent OnSunEnergySpawned;
	public delegate void sunEnergyChargeEvent();
	public static event sunEnergyChargeEvent OnChargeFilled;

	// Use this for initialization
	void Start () {
		gameCam = Camera.main;
		Cell.mergerEvent += HandleCellmergerEvent;
		power = 0;
		charges = 0;
	}

	void OnDestroy() {
		Cell.mergerEvent -= HandleCellmergerEvent; 
	}
	
	public float GetPower() {
		return power;
	}

	public float GetCharges() {
		return charges;
	}

	public void activateAbility() {
		// Looks up, on first use, the GUI camera, the button and its charge0 to charge7 children;
		// HandleCellmergerEvent shares this step. chargesList must be filled before any charge
		// icon is toggled.
		if(!initialized) {
			GUIcam = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
			towerPowerUpButton = GameObject.FindGameObjectWithTag("TowerPowerUp");
			for(int i=0; i<maxCharges; i++) {
				Transform tempTransform = towerPowerUpButton.transform.FindChild("charge"+i);
				chargesList.Add(tempTransform.gameObject);
			}
			initialized = true;
		}

		if (OnSunBeamActivation != null)
			OnSunBeamActivation (true);

		// Started by name so that deactivateAbility can stop it with StopCoroutine(string).
		StartCoroutine("useAbility");
	}

	public void deactivateAbility() {
		onUse = false;
		StopCoroutine("useAbility");
		stopAbility();
	}

	IEnumerator useAbility() {
		onUse = true;
		GameObject heldObject = SelectionManager.GetHeldObject();
		// Fixed for the whole activation from the charges held at the start, and counted per tick.
		// With damagePerSecond 20, percentIncreasePerCharge 0.1 and 3 charges, each tick deals 20
		// * 1.3 / 4 = 6.5.
		damageWhenActive = damagePerSecond * (1 + percentIncreasePerCharge*charges) / updatesPerSecond;

		while(onUse) {
			power -= comsumptionPerSecond/updatesPerSecond;
			
			// Breaking a charge refills power by 10 and hides that charge's icon. At power exactly
			// 0 with no charges neither branch runs, so one more damage tick happens before the
			// next drain ends the beam.
			if(power <= 0 && charges > 0) {
				power += maxPower;
				chargesList[charges-1].SetActive(false);
				charges--;
			}
			else if (power < 0 && charges <= 0) {
				power = 0;
				onUse = false;
			}

			if(!onUse) {
				StopCoroutine("useAbility");
				stopAbility();
			}

			if(onUse)
				DoDamage(heldObject);
			updatePowerGraphic();
			yield return new WaitForSeconds(1 / updatesPerSecond);
		}
	}

	public bool GetCanActivate() {
		// True when power covers more than one tick's drain, or when any charge remains.
		return power > comsumptionPerSecond/updatesPerSecond || charges > 0;
	}

	void stopAbility() {
		SelectionManager.poolHoldingObject();

		if (OnSunBeamActivation != null)
			OnSunBeamActivation (false);
	}

	public void chargeAbility(float amount) {
		power += amount;
		// Carries overflow into charges: power 8 plus 27 points gives 35, then 25, 15 and 5, with
		// three new charges. At 8 charges the surplus is dropped by clamping power to 10.
		while (power > maxPower) {
			if(charges < maxCharges) {
				power -= maxPower;
				charges++;
				chargesList[charges-1].SetActive(true);
				if(OnChargeFilled != null)
					OnChargeFilled();
			} else {
				power = maxPower;
			}
		}
		updatePowerGraphic();
	}

	void DoDamage(GameObject heldObject) {
		Collider[] cols = Physics.OverlapSphere(heldObject.transform.position, sunbeanRadious);
		foreach(Collider col in cols) {
			GameObject colGameObject = col.gameObject;
			if(colGameObject.tag == "Enemy" && colGameObject.GetComponent<Enemy>() != null) {
				colGameObject.GetComponent<Enemy>().TakePiercingDamage(damageWhenActive);
			} else if (colGameObject.transform.parent != null && colGameObject.transform.parent.tag == "Enemy") {
				colGameObject.transform.parent.GetComponent<Enemy>().TakePiercingDamage(damageWhenActive);
			}
		}
	}

	void updatePowerGraphic () {
		// The cutoff is 1 minus the power fraction: 1 when empty and 0 when full.
		towerPowerUpButton.renderer.material.SetFloat("_Cutoff", 1 - ToProcentage());
	}

	void HandleCellmergerEvent (Vector3 position, Enumerators.UpgradeLevels towerLevel)
	{
		if(!initialized) {
			GUIcam = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
			towerPowerUpButton = GameObject.FindGameObjectWithTag("TowerPowerUp");
			for(int i=0; i<maxCharges; i++) {
				Transform tempTransform = towerPowerUpButton.transform.FindChild("charge"+i);
				chargesList.Add(tempTransform.gameObject);
			}
			initialized = true;
		}

		this.towerLevel = towerLevel;

		// Maps the merge point through the game camera's viewport into GUI-camera world space, so
		// the orb starts at the same spot on screen.
		Vector3 originFromWorld = gameCam.WorldToViewportPoint(position);
		Vector3 originFromGui = GUIcam.ViewportToWorldPoint(originFromWorld);

		GameObject clone = Instantiate(prefab) as GameObject;
		ObjectMovement cloneMovement = clone.GetComponent<ObjectMovement>();
		if(OnSunEnergySpawned != null)
			OnSunEnergySpawned(cloneMovement);

		// The lambda captures the level of this merge, so each orb charges for its own tower.
		cloneMovement.OnArrival += () => AddLevel(towerLevel);
		clone.transform.position = originFromGui;
		cloneMovement.SetGoal (towerPowerUpButton.transform.position);
		clone.SetActive (true);
	}

	void AddLevel (Enumerators.UpgradeLevels towerLevel) {
		// Levels without a case, such as level one, add nothing.
		switch(towerLevel) {
		case Enumerators.UpgradeLevels.LEVEL_TWO:
			chargeAbility(pointsGainedLvl12);
			break;
		case Enumerators.UpgradeLevels.LEVEL_THREE:
			chargeAbility(pointsGainedLvl23);
			break;
		case Enumerators.UpgradeLevels.LEVEL_FOUR:
			chargeAbility(pointsGainedLvl34);
			break;
		case Enumerators.UpgradeLevels.LEVEL_FIVE:
			chargeAbility(pointsGainedLvl45);
			break;
		}
	}

	float ToProcentage() {
		float procent = 100 * power / maxPower;
		return procent / 100f;
	}
}
