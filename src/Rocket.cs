/*
 * Firework rocket: Start picks a height, colour and tilt, and Update flies it up to that height.
 * It then swaps the flare for a cone burst and destroys itself 0.3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour
{	
	private bool active;

	[SerializeField]
		private ParticleSystem flare;
	[SerializeField]
		private ParticleSystem cone;

    private float maxHeight;

	private Quaternion rot;

	private void Awake ()
	{
		cone.enableEmission = false;
	}

	private static int id = 0;

	private void Start ()
	{
		// Seeds the shared UnityEngine.Random state from a counter common to all rockets. The
		// first rocket gets seed 1 and the next 2, so rockets draw different heights, colours and
		// tilts.
		Random.seed = id = id+1;
		maxHeight = Random.Range(8f, 10f);

		// Each channel is at least 0.5, which keeps colours light.
		Color color = new Color(Random.Range(0.5f, 1.0f), Random.Range(0.5f, 1.0f), Random.Range(0.5f, 1.0f));

		cone.startColor = color;
		flare.startColor = color;

		rot = Quaternion.Euler(Random.Range(-20f,20f),Random.Range(-20f,20f),0);
		transform.rotation = rot;
	}

	void Update()
    {
        if(transform.position.y < maxHeight)
        {
            // Moves at 10 units per second toward the world point 20 units from the origin along
            // the tilted up direction.
            transform.position = Vector3.MoveTowards(transform.position, rot*(Vector3.up*20),10*Time.deltaTime);
        }
        else if(transform.position.y >= maxHeight && !active)
        {
			// The flag makes the burst happen once, even though the height test stays true on
			// every later frame.
			active = true;

			flare.enableEmission = false;
			cone.enableEmission = true;

			StartCoroutine("StopCone");
        }
	}

    IEnumerator StopCone()
    {
        yield return new WaitForSeconds(0.3f);
		cone.enableEmission = false;
        Destroy(gameObject);
    }
}
