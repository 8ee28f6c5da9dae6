/*
 * Holds the level map's cities, numbers them by list position, and unlocks each city that follows
 * one with a saved level score. It also tracks which city's info window is open. City clicks set
 * the tracked index and show the "DisplayCityInfo" object on the GUI camera, and the back button
 * clears both. Unlock state is built in Awake and rebuilt when the sun intro finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Map : MonoBehaviour {

    [SerializeField] GameObject cityInstance;
    [SerializeField] List<Vector3> cityPositions;
    [SerializeField] List<City> cities;
    [SerializeField] GameObject GUICam;

    private HighscoreManager highScoreManager;

	//If the clickedcitIndex is -1, no city has been clicked to show the information window :)
	private int clickedCityIndex = -1;

    private void Awake()
    {
        City.OnCityClicked += CityClicked;
        BackButton.clickedBackButton += clickedBack;
        GameSunIntro.OnIntroDone += InitCityStates;
        highScoreManager = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>();

        for (int i = 0; i < cities.Count; i++)
        {
            // IDs equal list indexes, so a clicked city's ID can index cities directly.
            cities[i].SetID(i);
        }

        // Replaces any inspector value with the tagged camera found at runtime.
        GUICam = GameObject.FindGameObjectWithTag("GUICamera");
        InitCityStates();
    }

    void clickedBack()
    {
        clickedCityIndex = -1;
        GUICam.transform.FindChild("DisplayCityInfo").gameObject.SetActive(false);
    }

    //Initializes all cities from the highscore manager
    private void InitCityStates()
    {
        for (int i = 0; i < cities.Count; i++)
        {
            LevelScore levelScore = highScoreManager.GetLevelScoreByCityId(cities[i].GetID());
            // Unlocks the next city, not this one: scores for cities 0 and 1 unlock cities 1 and
            // 2. City 0's lock state is not set here, and the last city has no next city to
            // unlock.
            if (levelScore != null && i + 1 < cities.Count)
            {
                cities[i + 1].SetIsCityUnlocked(true);
            }
        }
        GameObject.FindGameObjectWithTag("MetaGameAudioManager").GetComponent<MetaGameAudioManager>().SetMap(this);
    }

    private void GenerateNewCity(Vector3 position, int cityID)
    {
        // Position is scaled by the map's local scale, so (2,0,3) on a map scaled (5,1,5) lands at
        // (10,0,15). The city is then flattened to 0.1 height and parented to the map.
        GameObject city = (GameObject)Instantiate(cityInstance, Vector3.Scale(position, gameObject.transform.localScale), Quaternion.identity);
        city.transform.localScale = new Vector3(1, 0.1f, 1);
        city.transform.parent = gameObject.transform;
        City c = (City)city.GetComponent(typeof(City));
        c.SetID(cityID);
        c.enabled = true;
        // The city is appended at the end, so cityID has to match its new index for clicked-ID
        // lookups to line up.
        cities.Add(c);
    }

    public List<City> GetUnlockedCities()
    {
        // Builds a new list on each call, unlike GetCities, which returns the map's own list.
        List<City> tempCities = new List<City>();
        foreach (City c in cities)
        {
            if (c.GetIsCityUnlocked())
            {
                tempCities.Add(c);
            }
        }
        return tempCities;
    }

    private List<City> GetCompletedCities()
    {
        List<City> tempCities = new List<City>();
        foreach (City c in cities)
        {
            if (c.GetIsCityCompleted())
            {
                tempCities.Add(c);
            }
        }
        return tempCities;
    }

    public void CityClicked(int cityID)
    {
        // -1 clears the selection; MapGUI passes it to close its window.
        clickedCityIndex = cityID;
        GUICam.transform.FindChild("DisplayCityInfo").gameObject.SetActive(true);
    }

    public int GetClickedCityIndex()
    {
        return clickedCityIndex;
    }

    void OnClick()
    {
    }

    void OnRelease()
    {
    }

    public List<City> GetCities()
    {
        return cities;
    }
    void OnDestroy()
    {
        BackButton.clickedBackButton -= clickedBack;
        City.OnCityClicked -= CityClicked;
        GameSunIntro.OnIntroDone -= InitCityStates;
    }
}
