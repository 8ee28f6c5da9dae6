/*
 * Repeatedly waits a random time between minTime and maxTime, then sets the Animator bool trigger
 * to true for animationTime seconds before clearing it.
 */
using UnityEngine;
using System.Collections;

public class TriggerAnimationChange : MonoBehaviour {

    private Animator animation;
    [SerializeField]
    private float minTime = 2.0f;
    [SerializeField]
    private float maxTime = 4.0f;
    [SerializeField]
    private float animationTime = 0.7f;

	void Start () {
        animation = GetComponent<Animator>();
        if (animation == null)
        {
            Debug.LogError("Did not find the animation");
        }
	}

    void OnEnable() {
        // The loop restarts each time the object is enabled and is stopped by name in OnDisable.
        StartCoroutine("UpdateCoroutine");
    }

    void OnDisable() {
        StopCoroutine("UpdateCoroutine");
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            float time = Random.Range(minTime, maxTime);

            yield return new WaitForSeconds(time);

            animation.SetBool("trigger", true);

            yield return new WaitForSeconds(animationTime);

            animation.SetBool("trigger", false);
        }
    }
}
