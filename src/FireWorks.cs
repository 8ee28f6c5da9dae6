/*
 * When the parent city has levelled up, launches a burst of rockets from this position, each after
 * its own random delay.
 */
using UnityEngine;
using System.Collections;

public class FireWorks : MonoBehaviour {
  
  public Rocket rocket;
  private HighscoreManager hiscore;	// This is not very greate, fetching the entire hiscore manager because the city has leveled up. :(
  public int numberOfRockets = 10;
  public float maxRocketDelay = 2f;
	
	void Start () {
	  hiscore = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>();
	  if(hiscore.HasCityLeveledUp(transform.parent.GetComponent<City>().GetID())) {
	    // The flag is cleared before launching, so the fireworks play only once per level-up.
	    hiscore.ClearCityLeveledUp(transform.parent.GetComponent<City>().GetID());
  	    for(int i = 0; i < numberOfRockets; i++) {
    	    // Each delay is drawn from 0 to maxRocketDelay, so with the defaults ten rockets fire
    	    // within two seconds.
    	    float waitSecs = Random.Range(0f, maxRocketDelay);
    	    StartCoroutine(ShootFireworks(waitSecs));
    	  }
    	}  
	}
  
  IEnumerator ShootFireworks(float wait) {
    yield return new WaitForSeconds(wait);
    Instantiate(rocket, transform.position, Quaternion.identity);
  }
	
}
