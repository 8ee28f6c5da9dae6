/*
 * Flashes a set of ray objects: all are hidden at Start, and each ShowRays call shows them for 0.3
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootingBehaviour : MonoBehaviour {

    [SerializeField] GameObject[] rays;

	// Use this for initialization
	void Start () {
		for(int i = 0; i < rays.Length; i++)
        {
            rays[i].SetActive(false);
        }
	}
	
    public void ShowRays()
    {
        StartCoroutine(DisplayRaysForSeconds(0.3f));
    }

    /// <summary>
    /// Each call runs its own coroutine, so an earlier call can hide rays that a later call has
    /// just shown.
    /// </summary>
    IEnumerator DisplayRaysForSeconds(float time)
    {
        for(int i = 0; i < rays.Length; i++)
        {
            rays[i].SetActive(true);
        }
        yield return new WaitForSeconds(time);
        for (int i = 0; i < rays.Length; i++)
        {
            rays[i].SetActive(false);
        }
    }
}
