/*
 * Draws the immediate-mode window for the selected map city as three pages: level stats with gold
 * collection, difficulty choice, and item selection with shop purchases. OnGUI opens the window
 * only while Map reports a clicked city. The back and next buttons step the static currentPage. On
 * the last page, Start Game moves the chosen items into the inventory's selected list and loads
 * the matching level scene. Page and item selections are static, so other scripts can read them,
 * and they keep their values until Start resets them. Gold collected from a city, by button or
 * through City.collectGold, is credited to the meta currency manager.
 */
using System.Linq;
using UnityEngine;
using System;

public class MapGUI : MonoBehaviour {

	//Gui map variables :)
	Map map;
	/// <summary>
	/// Reassigned from GUI.Window's return each frame, so the window keeps the rect Unity hands
	/// back.
	/// </summary>
	Rect windowRect;

    public static WindowPage currentPage;
    public enum WindowPage
    {
        LevelInformation,
        DifficultySettings,
        ItemSelection
    };

	/// <summary>
	/// Shared column widths; each page sets its own because the item page narrows them.
	/// </summary>
	private int textWidth;
	private int valueWidth;

    [SerializeField] Vector2 pageButtonPosition = new Vector2(10, 10);

    /// <summary>
    /// Each count runs from 0 up to the smaller of the owned count and MAX_SELECTED_ITEMS.
    /// </summary>
    public static int selectedBombAmount;
    public static int selectedFreezeAmount;
    public static int selectedCrystalAmount;

    private int totalBombAmount;
    private int totalFreezeAmount;
    private int totalCrystalAmount;

    /// <summary>
    /// Set to 5 in Start; it caps both the sliders and the Start Game move loop.
    /// </summary>
    public static int MAX_SELECTED_ITEMS;

    private City selectedCity;
    public static Inventory inventory;
    private HighscoreManager highscoreManager;
    private MetaCurrencyManager metaCurrencyManager;
    private Shop shop;

	// Use this for initialization
	void Start () 
	{
        City.collectGold += collectGold;
        
        textWidth = 100;
		valueWidth = 200;
        
		map = GetComponent<Map>();
        metaCurrencyManager = GameObject.FindGameObjectWithTag("MetaCurrencyManager").GetComponent<MetaCurrencyManager>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();

		// Inset 25 pixels from each edge, sized from the screen at Start time.
		windowRect = new Rect(25, 25, Screen.width-50, Screen.height-50);

        resetPageValues();

        MAX_SELECTED_ITEMS = 5;

        highscoreManager = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>();
        shop = GameObject.FindGameObjectWithTag("ShopManager").GetComponent<Shop>();
	}

	//Draw the city information window while a city is clicked
	void OnGUI()
	{
		if (map.GetClickedCityIndex() != -1)
		{
			// Window id 3; the title is one-based, so clicked index 0 shows "Level 1".
			windowRect = GUI.Window(3, windowRect, displayCityInfo, "Level " + (map.GetClickedCityIndex() + 1));
		}
	}

	//Display all the information about the city if the user has chosen one
	private void displayCityInfo(int windowId)
	{
        GUI.FocusWindow(windowId);

        if (GUI.Button(new Rect(pageButtonPosition.x, pageButtonPosition.y, 100, 25), "Back"))
        {
            // Back steps one page at a time. On the first page it clears the map's clicked index,
            // so OnGUI stops drawing the window on the next pass.
            if (currentPage > WindowPage.LevelInformation)
            {
                currentPage = currentPage - 1;
            }
            else
            {
                map.CityClicked(-1);
            }
        }
        // The count of enum names minus one is the last page, ItemSelection. Earlier pages show a
        // button labelled with the next page's name instead of Start Game.
        if (currentPage < (WindowPage)Enum.GetNames(typeof(WindowPage)).Length - 1)
        {
            if (GUI.Button(new Rect(pageButtonPosition.x + 105, pageButtonPosition.y, 100, 25), (WindowPage)((int)currentPage + 1) + ""))
            {
                currentPage = currentPage + 1;
            }
        }
        else
        {
            if (GUI.Button(new Rect(pageButtonPosition.x + 105, pageButtonPosition.y, 100, 25), "Start Game"))
            {
                // Each pass moves at most one item of each type. With bombs 2 and crystals 5,
                // bombs move on passes 0 and 1 and crystals on all five.
                for (int i = 0; i < MAX_SELECTED_ITEMS; i++)
                {
                    if (i < selectedBombAmount)
                    {
                        inventory.MoveItemToSelectedListByName("Bomb");
                    }
                    if (i < selectedFreezeAmount)
                    {
                        inventory.MoveItemToSelectedListByName("Freeze");
                    }
                    if (i < selectedCrystalAmount)
                    {
                        inventory.MoveItemToSelectedListByName("Crystal");
                    }
                }

                if (GA_Enable.GAEnable)
                {
                    GA.API.Design.NewEvent("Level " + (map.GetClickedCityIndex() + 1) + " selected");
                }
                
                // Loads synchronously, and the scene name uses the same one-based number as the
                // window title.
                Application.LoadLevel("Level " + (map.GetClickedCityIndex() + 1));
            }
        }

        switch (currentPage)
        {
            case WindowPage.LevelInformation:
               // Back may have set the index to -1 earlier in this same pass, so the stats lookup
               // is skipped then.
               if(map.GetClickedCityIndex() != -1)
               {
                   OnLevelInformationGUI();
               }
                break;
            case WindowPage.DifficultySettings:
                OnDifficultySettingsGUI();
                break;
            case WindowPage.ItemSelection:
                OnItemSelectionGUI();
                break;
            default:
                break;
        }       
      
	}

    private void OnLevelInformationGUI()
    {
        textWidth = 100;
        valueWidth = 200;

        // The clicked index works as a list index because Map sets city IDs from list positions.
        selectedCity = map.GetCities()[map.GetClickedCityIndex()];

        GUILayout.BeginHorizontal();
        GUILayout.Label("Experience: ", GUILayout.Width(textWidth));
        GUILayout.Label(selectedCity.GetExperience().ToString(), GUILayout.Width(valueWidth));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Income: ", GUILayout.Width(textWidth));
        GUILayout.Label(selectedCity.GetIncome().ToString(), GUILayout.Width(valueWidth));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Stored gold: ", GUILayout.Width(textWidth));
        GUILayout.Label(selectedCity.GetStoredGold().ToString(), GUILayout.Width(valueWidth));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Next income in: ", GUILayout.Width(textWidth));
        // Shows the countdown only while stored gold is below the maximum; otherwise it shows the
        // max-gold label.
        if (selectedCity.GetStoredGold() < selectedCity.GetMaxGold())
        {
            GUILayout.Label(Mathf.RoundToInt(selectedCity.GetNextIncome()).ToString() + " seconds", GUILayout.Width(valueWidth));
        }
        else
        {
            GUILayout.Label("... Max Gold stored", GUILayout.Width(valueWidth));
        }
        GUILayout.EndHorizontal();

        if (selectedCity.GetStoredGold() > 0)
        {
            if (GUILayout.Button("Collect Gold!"))
            {
                // Credits the value CollectStoredGold returns; AddCurrency ignores amounts of zero
                // or less.
                metaCurrencyManager.AddCurrency(selectedCity.CollectStoredGold());
            }
        }   
    }

    private void OnDifficultySettingsGUI()
    {
        // Button labels differ from the enum names: Casual sets ROOKIE and Hardcore sets EXTREME.
        // All three buttons sit 50 pixels above the window's bottom edge.
        if (GUI.Button(new Rect( 20, windowRect.height - 50, 100, 25), "Casual"))
        {
            highscoreManager.SetDifficulty(Enumerators.Difficulty.ROOKIE);
        }
        if (GUI.Button(new Rect(170, windowRect.height - 50, 100, 25), "Normal"))
        {
            highscoreManager.SetDifficulty(Enumerators.Difficulty.NORMAL);
        }
        if (GUI.Button(new Rect(320, windowRect.height - 50, 100, 25), "Hardcore"))
        {
            highscoreManager.SetDifficulty(Enumerators.Difficulty.EXTREME);
        }

        GUILayout.Label("Current Difficulty: " + highscoreManager.GetDifficulty().ToString(), GUILayout.Width(200));
    }

    private void OnItemSelectionGUI()
    {
        textWidth = 75;
        valueWidth = 50;

        // Counts are recomputed on every GUI pass from the inventory's item names, so purchases
        // show up at once.
        totalBombAmount = inventory.GetItemList().Count(i => i.GetName() == "Bomb");
        totalFreezeAmount = inventory.GetItemList().Count(i => i.GetName() == "Freeze");
        totalCrystalAmount = inventory.GetItemList().Count(i => i.GetName() == "Crystal");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Bombs: ", GUILayout.Width(textWidth));
        GUILayout.Label(totalBombAmount.ToString(), GUILayout.Width(valueWidth));
        GUILayout.Label("Selected: ", GUILayout.Width(textWidth));
        GUILayout.Label(selectedBombAmount.ToString(), GUILayout.Width(valueWidth));
        GUILayout.Label("0", GUILayout.Width(10));
        // The slider returns a float, which is rounded back to an int. With no bombs owned the
        // range is 0 to 0, so the selection stays 0.
        selectedBombAmount = Mathf.RoundToInt(GUILayout.HorizontalSlider(selectedBombAmount, 0, Mathf.Min(totalBombAmount, MAX_SELECTED_ITEMS), GUILayout.Width(valueWidth * 2)));
        GUILayout.Label(Mathf.Min(totalBombAmount, MAX_SELECTED_ITEMS).ToString(), GUILayout.Width(valueWidth * 2));
       
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Freezes: ", GUILayout.Width(textWidth));
        GUILayout.Label(totalFreezeAmount.ToString(), GUILayout.Width(valueWidth));
        GUILayout.Label("Selected: ", GUILayout.Width(textWidth));
        GUILayout.Label(selectedFreezeAmount.ToString(), GUILayout.Width(valueWidth));
        GUILayout.Label("0", GUILayout.Width(10));
        selectedFreezeAmount = Mathf.RoundToInt(GUILayout.HorizontalSlider(selectedFreezeAmount, 0, Mathf.Min(totalFreezeAmount, MAX_SELECTED_ITEMS), GUILayout.Width(valueWidth * 2)));
        GUILayout.Label(Mathf.Min(totalFreezeAmount, MAX_SELECTED_ITEMS).ToString(), GUILayout.Width(valueWidth * 2));
        
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Crystals: ", GUILayout.Width(textWidth));
        GUILayout.Label(totalCrystalAmount.ToString(), GUILayout.Width(valueWidth));
        GUILayout.Label("Selected: ", GUILayout.Width(textWidth));
        GUILayout.Label(selectedCrystalAmount.ToString(), GUILayout.Width(valueWidth));
        GUILayout.Label("0", GUILayout.Width(10));
        selectedCrystalAmount = Mathf.RoundToInt(GUILayout.HorizontalSlider(selectedCrystalAmount, 0, Mathf.Min(totalCrystalAmount, MAX_SELECTED_ITEMS), GUILayout.Width(valueWidth * 2)));
        GUILayout.Label(Mathf.Min(totalCrystalAmount, MAX_SELECTED_ITEMS).ToString(), GUILayout.Width(valueWidth * 2));
        
        GUILayout.EndHorizontal();


        // Each button looks up the shop item by name and passes it to BuyItem.
        if (GUI.Button(new Rect(20, windowRect.height - 50, 100, 25), "Buy Bomb"))
        {
            shop.BuyItem(shop.GetItemsToBuy().Find(item => item.GetName() == "Bomb"));
        }
        if (GUI.Button(new Rect(170, windowRect.height - 50, 100, 25), "Buy Freeze"))
        {
            shop.BuyItem(shop.GetItemsToBuy().Find(item => item.GetName() == "Freeze"));
        }
        if (GUI.Button(new Rect(320, windowRect.height - 50, 100, 25), "Buy Crystal"))
        {
            shop.BuyItem(shop.GetItemsToBuy().Find(item => item.GetName() == "Crystal"));
        }

        
    }

    void OnDestroy()
    {
        City.collectGold -= collectGold;
    }

    private void resetPageValues()
    {
        // Runs only from Start; between window openings the static values keep whatever was last
        // chosen.
        currentPage = WindowPage.LevelInformation;
        selectedBombAmount = 0;
        selectedFreezeAmount = 0;
        selectedCrystalAmount = 0;
    }

    private void collectGold(GameObject city)
    {
        StartCoroutine(collectGoldCoroutine(city));
    }

    System.Collections.IEnumerator collectGoldCoroutine(GameObject city)
    {
        // Waits 0.2 seconds, then reads the City component from the passed object and collects its
        // gold.
        yield return new WaitForSeconds(0.2f);
        metaCurrencyManager.AddCurrency(city.GetComponent<City>().CollectStoredGold());
    }

}
