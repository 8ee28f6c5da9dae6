using UnityEngine;
using System.Collections.Generic;

public class CityDisplayMap : MonoBehaviour {

	private Map map;//the map that the city is linked to
	[SerializeField] private List<Texture2D> maps = new List<Texture2D>();//list of all maps the city can show

	void Awake ()
	{
		map = (Map)GameObject.FindObjectOfType(typeof(Map));
	}

	//when city is enabled show appropiate map
	void OnEnable ()
	{
		if (map != null) {
			int cityIndex = map.GetClickedCityIndex ();
			if (renderer != null)
				renderer.material.mainTexture = maps [cityIndex];//set the map to the correct one from the list
		} else {
			Debug.LogError("Did not find the map");
		}
	}
}
