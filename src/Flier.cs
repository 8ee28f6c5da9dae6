/*
 * An Enemy subtype that sets its type to FLIER in Start.
 */
using UnityEngine;

public class Flier : Enemy {

	void Start () {
        type = Enumerators.EnemyTypes.FLIER;
	}
}
