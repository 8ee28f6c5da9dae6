/*
 * An empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class EnemyTarget : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
