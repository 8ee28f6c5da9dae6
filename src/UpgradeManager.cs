/*
 * Keeps the list of bought upgrades across scene loads. It appends to the list when the
 * UpgradeManagerGUI on the same object raises SomeUpgradeBought, or when AddUpgrade is called. Its
 * writer, reader and upgrade shop references are set from outside before Start, which logs an
 * error for each one still missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class UpgradeManager : MonoBehaviour
{

    private XMLwritter xmlWritter;
    private XMLreader xmlReader;
    private UpgradeShop upgradeShop;
    private UpgradeManagerGUI managerGUI;
    
    private List<Upgrade> boughtUpgrades = new List<Upgrade>();

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start()
    {
        if (xmlWritter == null)
        {
            Debug.LogError("No xml writter found!");
        }
        if (xmlReader == null)
        {
            Debug.LogError("No xml reader found!");
        }
        managerGUI = GetComponent<UpgradeManagerGUI>();
        managerGUI.SomeUpgradeBought += BoughtUpgrade;

        if (upgradeShop == null)
        {
            Debug.LogError("No Upgradeshop manager found!");
        }
    }

    public void setXMLWritter(XMLwritter wr)
    {
        xmlWritter = wr;
    }

    public void setXMLReader(XMLreader read)
    {
        xmlReader = read;
    }

    public void setUpgradeShop(UpgradeShop upgradeShop)
    {
        this.upgradeShop = upgradeShop;
    }

    public List<Upgrade> GetBoughtUpgrades()
    {
        return boughtUpgrades;
    }

    public List<Upgrade> GetUpgradesByType(Enumerators.UpgradeTypes type)
    {
        // Returns a new list of the bought upgrades whose type matches, so adding to or removing
        // from the result leaves the stored list unchanged.
        return boughtUpgrades.Where(f => type == f.GetType()).ToList();
    }

    public void AddUpgrade(Upgrade theUpgrade)
    {
        // No duplicate check is made, so adding an upgrade twice stores it twice.
        boughtUpgrades.Add(theUpgrade);
    }

    private void BoughtUpgrade(Upgrade theUpgrade)
    {
        boughtUpgrades.Add(theUpgrade);
    }

    public XMLwritter GetXmlWritter()
    {
        return xmlWritter;
    }

    void OnLevelWasLoaded(int i)
    {
        // The upgrade GUI and its collider are switched off in every scene not named Menu and back
        // on when Menu loads, so the GUI and its clicks stay in the menu.
        if (Application.loadedLevelName != "Menu")
        {
            GetComponent<UpgradeManagerGUI>().enabled = false;
            GetComponent<UpgradeManagerGUI>().collider.enabled = false;
        }else
        {
            GetComponent<UpgradeManagerGUI>().enabled = true;
            GetComponent<UpgradeManagerGUI>().collider.enabled = true;
        }
    }
}
