using UnityEngine;

public class Sprinter : Enemy {

	// Use this for initialization
	private void Start () {
        type = Enumerators.EnemyTypes.SPRINTER;
	}
}
