/*
 * Sets up the menu's long-lived managers on each scene load and then removes itself. For each
 * manager it first looks for an instance already in the scene and reuses it. Shop, UpgradeManager
 * and TowerUpgradeManager call DontDestroyOnLoad, so their copies are not duplicated. Only when no
 * instance exists is the serialized prefab instantiated. The GUI camera, high score GUI and map
 * are instantiated every time. Once every object exists, Awake hands them references to each other
 * through their setters.
 */
using UnityEngine;

/// <summary>
/// Loader Meta game stuffet ind (GUI, Shop, shit you dont want to run per level). her initialiserer vi shitet og laver references.
/// </summary>
public class MetaGameInitializer : MonoBehaviour
{
    [SerializeField]
    private Inventory inventoryManager;
    [SerializeField]
    private Shop shopManager;
    [SerializeField]
    private UpgradeShop upgradeShopManager;
    [SerializeField]
    private UpgradeManager upgradeManager;
    [SerializeField]
    private XMLreader xml;
    [SerializeField]
    private HighscoreManager scoreManager;
    [SerializeField]
    private HighscoreGUI highscoreGUI;
    [SerializeField]
    private Map mapPrefab;
    [SerializeField]
    private TowerUpgradeManager towerUpgradeManager;
    [SerializeField]
    private MetaCurrencyManager metaCurrencyManager;
    [SerializeField]
    private TowerPropertyManager towerPropertyManager;
    [SerializeField]
    private MetaGameAudioManager metaGameAudioManagerObject;
    [SerializeField]
    private TowerDescriptions towerDescriptions;
    [SerializeField]
    private GameObject GUICamera;

    //Vi instantierer en masse stuff i Awake()
    void Awake()
    {

        // Keeps the device screen from dimming or sleeping while the game runs, as it otherwise
        // would after a period without input.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //meta currency
        MetaCurrencyManager metaCurrency = (MetaCurrencyManager)FindObjectOfType(typeof(MetaCurrencyManager));
        // Holds whichever MetaCurrencyManager object is in use, found or new, so the wiring at the
        // end can pass it to the upgrade shop.
        GameObject currentMetaCurrency;
        if(metaCurrency)
        {
            currentMetaCurrency = metaCurrency.gameObject;
        }else
        {
            currentMetaCurrency = (GameObject)Instantiate(metaCurrencyManager.gameObject);
        }

        //Highscore manager
        HighscoreManager highscoreManager = (HighscoreManager)FindObjectOfType(typeof(HighscoreManager));
		GameObject currentHighscoreManager;
        if (highscoreManager)
        {
            currentHighscoreManager = highscoreManager.gameObject;
        }
        else
        {
            currentHighscoreManager = (GameObject)Instantiate(scoreManager.gameObject);
        }

        //Tower descriptions
        TowerDescriptions anyTowerDescriptions = (TowerDescriptions)FindObjectOfType(typeof(TowerDescriptions));
        if (!anyTowerDescriptions)
        {
            Instantiate(towerDescriptions.gameObject);
        }

        //upgrade manager
        UpgradeManager upgradeManagerTemp = (UpgradeManager)FindObjectOfType(typeof(UpgradeManager));
        // The UpgradeManager object found or created here must also carry the UpgradeShop
        // component, because the wiring below reads UpgradeShop from this same GameObject.
        GameObject currentUpgradeManager;
        if (upgradeManagerTemp) 
        {
            currentUpgradeManager = upgradeManagerTemp.gameObject;
        }
        else
        {
            currentUpgradeManager = (GameObject)Instantiate(upgradeManager.gameObject);
        }

        //Tower property manager
        TowerPropertyManager towerPropertyManagerTemp = (TowerPropertyManager)FindObjectOfType(typeof(TowerPropertyManager));
        if (!towerPropertyManagerTemp)
        {
            Instantiate(towerPropertyManager.gameObject);
        }

        //tower upgrade manager
        TowerUpgradeManager towerUpgradeManagerTemp = (TowerUpgradeManager)FindObjectOfType(typeof(TowerUpgradeManager));

        if (!towerUpgradeManagerTemp)
        {
            Instantiate(towerUpgradeManager.gameObject);
        }

        //Inventory
        Inventory inventory = (Inventory)FindObjectOfType(typeof(Inventory));
        GameObject currentInventory;
        if (inventory)
        {
            currentInventory = inventory.gameObject;
        }
        else
        {
            currentInventory = (GameObject)Instantiate(inventoryManager.gameObject);
        }
        
        //Shop manager
        Shop shop = (Shop)FindObjectOfType(typeof(Shop));
        GameObject currentShop;
        if (shop)
        {
            currentShop = shop.gameObject;
        }
        else
        {
            currentShop = (GameObject)Instantiate(shopManager.gameObject);
        }
        
        //GUI Camera
        Instantiate(GUICamera, GUICamera.transform.position, GUICamera.transform.rotation);

        //get xml information
        XMLreader reader = (XMLreader)FindObjectOfType(typeof(XMLreader));
        // This object must carry both XMLreader and XMLwritter, since both are read from it when
        // wiring the upgrade manager.
        GameObject currentReader;
        if (reader)
        {
            currentReader = reader.gameObject;
        }
        else
        {
            currentReader = (GameObject)Instantiate(xml.gameObject);
        }
        
        //keeps high scores intact through levels
        GameObject highscoreGUIObject = (GameObject)Instantiate(highscoreGUI.gameObject);
        // A fresh high score GUI is made on each load and pointed at the high score manager in
        // use, so scores held by an existing manager appear in the new GUI.
        highscoreGUIObject.GetComponent<HighscoreGUI>().SetHighscoreManager(currentHighscoreManager.GetComponent<HighscoreManager>());

        //hent music manager
        MetaGameAudioManager audioManager = (MetaGameAudioManager)FindObjectOfType(typeof(MetaGameAudioManager));
        if (!audioManager)
        {
            // When no audio manager exists, the component is taken from the fresh copy so that
            // SetMap below always has a target.
            audioManager = ((GameObject)Instantiate(metaGameAudioManagerObject.gameObject)).GetComponent<MetaGameAudioManager>();
        }


        //hent map

        GameObject mapObj = (GameObject)Instantiate(mapPrefab.gameObject);
        audioManager.SetMap(mapObj.GetComponent<Map>());
        

        //inventory sørger for hvilke items man har i sit inventory.
        Shop myShop = currentShop.GetComponent<Shop>();
        myShop.setInventoryManager(currentInventory.GetComponent<Inventory>());

        UpgradeManager managerTemp = currentUpgradeManager.GetComponent<UpgradeManager>();
        // UpgradeManager and UpgradeShop are linked in both directions, and the shop also gets the
        // meta currency manager.
        managerTemp.setUpgradeShop(currentUpgradeManager.GetComponent<UpgradeShop>());
        currentUpgradeManager.GetComponent<UpgradeShop>().setUpgradeManager(managerTemp);
        currentUpgradeManager.GetComponent<UpgradeShop>().SetMetaCurrencyManager(currentMetaCurrency.GetComponent<MetaCurrencyManager>());
        managerTemp.setXMLReader(currentReader.GetComponent<XMLreader>());
        managerTemp.setXMLWritter(currentReader.GetComponent<XMLwritter>());

        XMLwritter writter = currentReader.GetComponent<XMLwritter>();
        writter.setUpgradeManager(managerTemp);

        XMLreader reader2 = currentReader.GetComponent<XMLreader>();
        reader2.setShopManager(currentShop.GetComponent<Shop>());
        reader2.setUpgradeShop(currentUpgradeManager.GetComponent<UpgradeShop>());

        // The initializer destroys its own GameObject once the wiring is done, leaving only the
        // objects it found or created.
        Destroy(gameObject);
    }
}
