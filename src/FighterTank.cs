/*
 * An Enemy subtype that sets its type to FIGHTER_TANK when it starts.
 */
using UnityEngine;

public class FighterTank : Enemy {

	private void Start () {
        type = Enumerators.EnemyTypes.FIGHTER_TANK;
	}
}
