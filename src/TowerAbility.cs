/*
 * Boosts one tower's stats for a while, then runs a cooldown shown on the power-up button's wait
 * bars. activateAbility scales a Shooter's damage and speed, or else a StatusTower's slowdown and
 * gold bonus, by one plus the configured percentages. It hands the old values to a coroutine that
 * restores them after abilityDuration. abilityActive blocks new activations until the cooldown
 * coroutine has filled every bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TowerAbility : MonoBehaviour {
	private const float OFF_COLOR = 0.2f;
	private const float ON_COLOR = 0.8f;
	private const int numberOfWaitingObjects = 4;
	private List<GameObject> waitingBar = new List<GameObject>();

	public float abilityDuration;
	public float dmgPercentageIncrease;
	public float attackSpeedPercentageIncrease;
	public float slowDownPercentageIncrease;
	public float goldBonusPercentageIncrease;
	public float abilityCooldownTime;
	[HideInInspector]
	public bool abilityActive = false;

    [HideInInspector]
	public GameObject towerPowerUpButton;
	/// <summary>
	/// Set in Start; the static activateAbility reads its settings and runs its coroutines on this
	/// instance.
	/// </summary>
	private static TowerAbility instance;
	private bool initialized = false;

	void Start () {
		instance = this;
	}
	
	public static void activateAbility(GameObject tower) {
		if(instance.abilityActive) {
			return;
		}

		Shooter tempShooter = tower.GetComponent<Shooter>();
		StatusTower tempStatus = tower.GetComponent<StatusTower>();
		float oldAttack = -1;
		float oldSpeed = -1;
		float oldSlowdown = -1;
		float oldGoldBonus = -1;

		// A Shooter takes precedence. Towers with neither component return unchanged and start no
		// cooldown.
		if(tempShooter != null) {
			oldAttack = tempShooter.GetDamage();
			oldSpeed = tempShooter.GetSpeed();
			// For example, damage 10 with dmgPercentageIncrease 0.5 becomes 15.
			tempShooter.SetDamage(oldAttack*(instance.dmgPercentageIncrease+1));
			tempShooter.SetSpeed(oldSpeed*(instance.attackSpeedPercentageIncrease+1));
		} else if(tempStatus != null) {
			oldSlowdown = tempStatus.GetSlowdown();
			oldGoldBonus = tempStatus.GetGoldBonus();
			tempStatus.SetSlowDown(oldSlowdown*(instance.slowDownPercentageIncrease+1));
			tempStatus.SetGoldBonus (oldGoldBonus*(instance.goldBonusPercentageIncrease+1));
		}
		else 
			return;
		
		Renderer tempRenderer = tower.GetComponentInChildren<Renderer>();

		// The coroutine runs up to its first wait inside this call, so abilityActive is already
		// true when activateAbility returns.
		instance.StartCoroutine(instance.abilityWaitCoroutineShooter(tempShooter, oldAttack, oldSpeed, tempStatus, oldSlowdown, oldGoldBonus, tempRenderer));
	}
	
	IEnumerator abilityWaitCoroutineShooter(Shooter tempShooter, float oldAttack, float oldAttackSpeed, StatusTower tempStatus, float oldSlowdown, float oldGoldBonus, Renderer tempRenderer) {
		if(!initialized) {
			towerPowerUpButton = GameObject.FindGameObjectWithTag("TowerPowerUp");
			for(int i=0; i<numberOfWaitingObjects; i++) {
				Transform tempTransform = towerPowerUpButton.transform.FindChild("wait"+i);
				waitingBar.Add(tempTransform.gameObject);
			}
			initialized = true;
		}

        towerPowerUpButton.renderer.material.color = new Color(OFF_COLOR, OFF_COLOR, OFF_COLOR, 0);
		for(int i=0; i<numberOfWaitingObjects; i++) {
			waitingBar[i].SetActive(false);
		}
		Color oldColor = tempRenderer.material.color;
		tempRenderer.material.color = new Color(Random.value,Random.value,Random.value,1);
		abilityActive = true;
		StartCoroutine(abilityCooldown());
		yield return new WaitForSeconds(abilityDuration);
		// Unity's null check skips restoring a tower that was destroyed during the boost.
		if(tempShooter) {
			tempShooter.SetDamage(oldAttack);
			tempShooter.SetSpeed(oldAttackSpeed);
		} else if (tempStatus) {
			tempStatus.SetSlowDown(oldSlowdown);
			tempStatus.SetGoldBonus(oldGoldBonus);
		}
		if(tempRenderer) {
			tempRenderer.material.color = oldColor;
		}
	}

	IEnumerator abilityCooldown() {
		// Spreads duration plus cooldown over the bars. Cooldown 20, duration 4 and four bars give
		// one bar every 6 seconds, while the button brightens through 0.25, 0.33, 0.5 and 1.
		float tempTimeBetweenObjectsActive = (abilityCooldownTime +abilityDuration) / waitingBar.Count;
		for(int i=0; i<waitingBar.Count; i++) {
			yield return new WaitForSeconds(tempTimeBetweenObjectsActive);
			waitingBar[i].SetActive(true);
			float tempColor = 1f / (waitingBar.Count - (i));
			towerPowerUpButton.renderer.material.color = new Color(tempColor, tempColor, tempColor, 0);
			waitingBar[i].SetActive(true);
		}

		abilityActive = false;
	}
}
