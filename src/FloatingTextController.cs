/*
 * Shows a floating "+gold" text at this city's position for two seconds whenever gold is collected
 * from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloatingTextController : MonoBehaviour {

    [SerializeField]
    private GameObject floatingText;

	// Use this for initialization
	void Start () 
    {
        City.collectGold += collectGold;
	}

    void collectGold(GameObject city)
    {
        // collectGold is static and fires for every city, so only the city on this object reacts.
        if (transform.GetComponent<City>().GetInstanceID()==city.GetComponent<City>().GetInstanceID())
        {
            StartCoroutine(showText(city));
        }
    }

    IEnumerator showText(GameObject city)
    {
        floatingText.GetComponent<TextMesh>().text = "+" + city.GetComponent<City>().GetStoredGold();
		floatingText.transform.position = transform.position;
        floatingText.SetActive(true);
        yield return new WaitForSeconds(2);
        floatingText.SetActive(false);
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event stops reaching a destroyed object.
        City.collectGold -= collectGold;
    }
}
