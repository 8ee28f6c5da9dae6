/*
 * Shows a city's growth as five model tiers under a child named CityGrowthLevels, one tier per
 * level. init must run first: it looks up the tiers, hides all five and shows tiers 1 up to the
 * given level at once. UpdateCityLevel later replays growth after a level-up, where ShowHouses
 * reveals each tier's renderers one at a time, tier after tier. City calls init from Display and
 * starts UpdateCityLevel as a coroutine when its level rises.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityGrowth : MonoBehaviour {
	
	/// <summary>
	/// Tiers are found by this prefix plus a number, so CITY_LV + 3 gives CityGrowthLv3.
	/// </summary>
	private const string CITY_LV = "CityGrowthLv";//prefix of level

	private GameObject _lv1City;//reference to lvl1 model
	private GameObject _lv2City;//reference to lvl2 model
	private GameObject _lv3City;//reference to lvl3 model
	private GameObject _lv4City;//reference to lvl4 model
	private GameObject _lv5City;//reference to lvl5 model

	private float speedBetweenShow = 0.2f;

	public void init(int cityLevel){
		// FindChild returns null for a missing child, so a missing group or tier name fails here
		// with an exception.
		GameObject growth =  transform.FindChild ("CityGrowthLevels").gameObject;
		_lv1City = growth.transform.FindChild (CITY_LV + 1).gameObject;
		_lv2City = growth.transform.FindChild (CITY_LV + 2).gameObject;
		_lv3City = growth.transform.FindChild (CITY_LV + 3).gameObject;
		_lv4City = growth.transform.FindChild (CITY_LV + 4).gameObject;
		_lv5City = growth.transform.FindChild (CITY_LV + 5).gameObject;

		// Hiding every tier first means a second init with a lower level leaves no higher tier
		// showing.
		_lv1City.SetActive (false);
		_lv2City.SetActive (false);
		_lv3City.SetActive (false);
		_lv4City.SetActive (false);
		_lv5City.SetActive (false);
		
		// Each case shows every tier up to cityLevel, so 3 shows tiers 1, 2 and 3, with their
		// renderers enabled as well; 0 or anything above 5 matches no case and leaves all tiers
		// hidden.
		switch (cityLevel) {
		case 1:
			_lv1City.SetActive(true);
			foreach (Renderer child in _lv1City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			break;
		case 2:
			_lv1City.SetActive(true);
			foreach (Renderer child in _lv1City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv2City.SetActive(true);
			foreach (Renderer child in _lv2City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			
			break;
		case 3:
			_lv1City.SetActive(true);
			foreach (Renderer child in _lv1City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv2City.SetActive(true);
			foreach (Renderer child in _lv2City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv3City.SetActive(true);
			foreach (Renderer child in _lv3City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			break;
		case 4:
			_lv1City.SetActive(true);
			foreach (Renderer child in _lv1City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv2City.SetActive(true);
			foreach (Renderer child in _lv2City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv3City.SetActive(true);
			foreach (Renderer child in _lv3City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv4City.SetActive(true);
			foreach (Renderer child in _lv4City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			break;
			
		case 5:
			_lv1City.SetActive(true);
			foreach (Renderer child in _lv1City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv2City.SetActive(true);
			foreach (Renderer child in _lv2City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv3City.SetActive(true);
			foreach (Renderer child in _lv3City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv4City.SetActive(true);
			foreach (Renderer child in _lv4City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			_lv5City.SetActive(true);
			foreach (Renderer child in _lv5City.transform.GetComponentsInChildren<Renderer>()) {
				child.enabled = true;
			}
			break;
		}
	}
	
	/// <summary>
	/// Must be started with StartCoroutine after init, because it uses the tiers init found. Lower
	/// tiers are replayed in order, each awaited, and the newest is started without waiting. For
	/// example, at level 3, with 4 renderers in tier 1 and 6 in tier 2, tier 3 begins after (4 + 6)
	/// × 0.2 = 2 seconds.
	/// </summary>
	public IEnumerator UpdateCityLevel(int cityLevel){
		switch (cityLevel) {
		case 1:
			StartCoroutine(ShowHouses(cityLevel,speedBetweenShow, _lv1City));
			break;
		case 2:
			yield return StartCoroutine(ShowHouses(cityLevel-1,speedBetweenShow, _lv1City));
			StartCoroutine(ShowHouses(cityLevel,speedBetweenShow, _lv2City));
			break;
		case 3:
			yield return StartCoroutine(ShowHouses(cityLevel-2,speedBetweenShow, _lv1City));
			yield return StartCoroutine(ShowHouses(cityLevel-1,speedBetweenShow, _lv2City));
			StartCoroutine(ShowHouses(cityLevel,speedBetweenShow, _lv3City));
			break;
		case 4:
			yield return StartCoroutine(ShowHouses(cityLevel-4,speedBetweenShow, _lv1City));
			yield return StartCoroutine(ShowHouses(cityLevel-3,speedBetweenShow, _lv2City));
			yield return StartCoroutine(ShowHouses(cityLevel-2,speedBetweenShow, _lv3City));
			StartCoroutine(ShowHouses(cityLevel,speedBetweenShow, _lv4City));
			break;
		case 5:
			yield return StartCoroutine(ShowHouses(cityLevel-4,speedBetweenShow, _lv1City));
			yield return StartCoroutine(ShowHouses(cityLevel-3,speedBetweenShow, _lv2City));
			yield return StartCoroutine(ShowHouses(cityLevel-2,speedBetweenShow, _lv3City));
			yield return StartCoroutine(ShowHouses(cityLevel-1,speedBetweenShow, _lv4City));
			StartCoroutine(ShowHouses(cityLevel,speedBetweenShow, _lv5City));
			break;
		}
	}
	
	// Shows the houses in a city with a certain delay between.	
	private IEnumerator ShowHouses(int cityLevel, float timeBetweenShow, GameObject city)
	{
			// Activating the tier first matters because GetComponentsInChildren with no argument
			// skips inactive objects.
			city.SetActive(true);
			foreach (Renderer child in city.transform.GetComponentsInChildren<Renderer>())
			{
				child.enabled = true;
				// A tier with n renderers takes n × timeBetweenShow, even if they were already on.
				yield return new WaitForSeconds(timeBetweenShow);
			}
	}



}
