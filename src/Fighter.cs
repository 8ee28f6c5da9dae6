using UnityEngine;

public class Fighter : Enemy {

	// Use this for initialization
	private void Start () {
        type = Enumerators.EnemyTypes.FIGHTER;
	}
}
