/*
 * Loads the saved upgrades file and maps its entries back onto the UpgradeShop's offered upgrades;
 * the object survives scene loads. setUpgradeShop must be called before readUpgradeXML.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;


using static Enumerators;


public class XMLreader : MonoBehaviour {

	private Shop shopManager;

    private UpgradeShop upgradeShop;
	
    //start
    void Start()
	{
		DontDestroyOnLoad(transform.gameObject);

		if(shopManager == null)
		{
			Debug.LogError("Did not find the shop manager in the xml reader!");	
		}


	}

	//set shop manager
    public void setShopManager(Shop sh)
    {
        shopManager = sh;
    }

    //set upgrade shop
    public void setUpgradeShop(UpgradeShop upgradeShop)
    {
        this.upgradeShop = upgradeShop;
    }
	
    //read the upgrade xml
    public List<Upgrade> readUpgradeXML()
	{
		List<Upgrade> upgradesToBuy = upgradeShop.GetUpgradesToBuy();
        List<Upgrade> boughtUpgrades = new List<Upgrade>();
		XmlDocument doc = new XmlDocument();
		// Disables resolution of external resources that the document might reference.
		doc.XmlResolver = null;

		doc.Load(Application.persistentDataPath + "/upgrades.xml");

		bool foundMatchLevel = false;
		bool foundMatchType = false;

        // Each child of the root is one saved entry, and each entry is compared with every offered
        // upgrade.
        foreach (XmlNode parentNode in doc.DocumentElement.ChildNodes)
		{
            for (int i = 0; i < upgradesToBuy.Count; i++)
			{
                // Reset per candidate so a match found for one shop upgrade does not carry over to
                // the next.
                foundMatchLevel = false;
                foundMatchType = false;

				foreach (XmlNode childNode in parentNode.ChildNodes)
				{
                    // Matching compares text: level and type are turned into strings the same way
                    // XMLwritter writes them, so both must stay in step. An entry matching two
                    // offered upgrades adds both, and a repeated entry adds the same upgrade
                    // twice.
                    if (childNode.Name.CompareTo("level") == 0 && upgradesToBuy[i].GetLevel().ToString().CompareTo(childNode.InnerText) == 0)
                    {
                        foundMatchLevel = true;
                    }
                    if (childNode.Name.CompareTo("type") == 0 && upgradesToBuy[i].GetType().ToString().CompareTo(childNode.InnerText) == 0)
                    {
                        foundMatchType = true;
                    }
				}

                if (foundMatchLevel && foundMatchType)
                {
                    boughtUpgrades.Add(upgradesToBuy[i]);
                }
			}
		}

        return boughtUpgrades;
	}
}
