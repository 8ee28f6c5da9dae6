/*
 * Pressing A launches ten rockets from this object's position, each after its own random 0.2 to 1
 * second coroutine delay.
 */
using UnityEngine;
using System.Collections;

public class tryit : MonoBehaviour {
	public Rocket rocket;
	bool pressed;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// The pressed flag, cleared on key release, limits each press to one burst.
		if (UnityEngine.Input.GetKeyDown (KeyCode.A) && !pressed) {
			pressed = true;
			for(int i=0;i<10;i++){
				float wait = Random.Range(0.2f,1f);
				StartCoroutine(fire (wait));
			}
		}
		if(UnityEngine.Input.GetKeyUp (KeyCode.A))
			pressed = false;
	}
	IEnumerator fire(float wait){
		yield return new WaitForSeconds(wait);
		Instantiate (rocket, transform.position, Quaternion.identity);
	}
	
}
