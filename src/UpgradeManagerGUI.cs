/*
 * Runs the upgrade screen. Start clones every upgrade the UpgradeShop offers under the screen,
 * restores earlier purchases from the saved XML file, and splits the clones into warrior, mage and
 * status lists. Clicking this object opens the screen, SetSelectedUpgrade shows the chosen
 * upgrade, and BuyClicked spends currency and rewrites the save file. Start needs UpgradeShop to
 * already hold its serialized list, and XMLreader to have been given that shop, because the
 * restore step reads from it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using static Enumerators;

public class UpgradeManagerGUI : MonoBehaviour
{
    #region UpgradeSelected
        public delegate void UpgradeDelegate(Upgrade selectedUpgrade);
        
        public event UpgradeDelegate SomeUpgradeSelected;
        /// <summary>
        /// Raised by BuyClicked after the price is spent. BuyClicked itself neither marks the
        /// upgrade bought nor adds it to the UpgradeManager, so recording the purchase is left to
        /// subscribers.
        /// </summary>
        public event UpgradeDelegate SomeUpgradeBought;
    #endregion


    private UpgradeManager	        upgradeManager;
    private MetaCurrencyManager     metaCurrencyManager;

    private GameObject              upgradeScreen;
    private TextMesh                descriptionText;
    private TextMesh                costText;
    private TextMesh                currencyText;

    private UpgradeShop             upgradeShop;

    /// <summary>
    /// Clones made in Start, one per shop upgrade. The three per-type lists below hold references
    /// to these same clones.
    /// </summary>
    private List<Upgrade>           displayList;
    private List<Upgrade>           warriorList;
    private List<Upgrade>           mageList;
    private List<Upgrade>           stasisList;

    private bool 			        showMenu;
    private Rect 			        upgradeButton;
    private Rect 			        windowRect;

    private XMLwritter 		        writter;
    private XMLreader               reader;

    private bool                    upgradeSelected;
    /// <summary>
    /// The upgrade last passed to SetSelectedUpgrade. It stays null until one is picked, and while
    /// null BuyClicked does nothing.
    /// </summary>
    private Upgrade                 upgSel;

    private Clickable               clickable;

    void Start()
    {
        clickable                   = GetComponent<Clickable>();
        clickable.OnClick          += OnClick;

        upgradeScreen               = transform.FindChild("UpgradeScreen").gameObject;
        descriptionText             = upgradeScreen.transform.FindChild("Description").GetComponent<TextMesh>();
        costText                    = upgradeScreen.transform.FindChild("Cost").GetComponent<TextMesh>();
        currencyText                = upgradeScreen.transform.FindChild("Currency").GetComponent<TextMesh>();

        metaCurrencyManager         = GameObject.FindGameObjectWithTag("MetaCurrencyManager").GetComponent<MetaCurrencyManager>();
        currencyText.text           = metaCurrencyManager.GetCurrency().ToString();

        upgradeManager               = GetComponent<UpgradeManager>();
        if(upgradeManager == null)
        {
                Debug.LogError("No upgrade manager!");
        }

        upgradeShop                 = GetComponent<UpgradeShop>();
        if(upgradeShop == null)
        {
                Debug.LogError("No upgrade Shop!");
        }

        upgradeShop.SetUpgradeManagerGUI(this);

        writter = ((XMLwritter)FindObjectOfType(typeof(XMLwritter))).GetComponent<XMLwritter>();
        if(writter == null)
        {
                Debug.LogError("No xml writter found!");
        }

        displayList = new List<Upgrade>();
        displayList.Clear();

        foreach(Upgrade upg in upgradeShop.GetUpgradesToBuy())
        {
            // Each upgrade is cloned so the screen has its own copies with their own bought state
            // and GUI link. The clone is renamed to the original's name, dropping Unity's
            // "(Clone)" suffix.
            Upgrade tempClone = ((GameObject)Instantiate(upg.gameObject)).GetComponent<Upgrade>();
            tempClone.transform.parent = upgradeScreen.transform;

            tempClone.SetUpgradeManagerGUI(this);

            tempClone.name = upg.name;

            tempClone.gameObject.SetActive(true);

            tempClone.renderer.enabled = false;

            displayList.Add(tempClone);
        }

        reader = (XMLreader)FindObjectOfType(typeof(XMLreader));
		if(reader != null && File.Exists(Application.persistentDataPath + "/upgrades.xml"))
		{
			// The returned list holds the shop's original upgrades, not the clones, so each one is
			// matched to clones by type and level. For example, a saved MAGE upgrade of level 2
			// marks and registers every MAGE clone with that level.
			List<Upgrade> boughtList = reader.readUpgradeXML();
            
            foreach(Upgrade readUpg in boughtList)
            {
                for(int i = 0; i < displayList.Count; i++)
                {
                    if(readUpg.GetType() == displayList[i].GetType() && readUpg.GetLevel() == displayList[i].GetLevel())
                    {
                        displayList[i].boughtUpgrade();
                        upgradeManager.AddUpgrade(displayList[i]);
                    }
                }
            }
		}

        upgradeButton = new Rect(Screen.width/2-100, 10, 100, 25);
        windowRect = new Rect(25, 25, Screen.width-50, Screen.height-50);


        warriorList = GetUpgradesOfType(UpgradeTypes.WARRIOR);
        mageList    = GetUpgradesOfType(UpgradeTypes.MAGE);
        stasisList  = GetUpgradesOfType(UpgradeTypes.STATUS);
    }

    /// <summary>
    /// Refreshes the balance on opening, since currency may have changed since Start.
    /// </summary>
    void OnClick()
    {
        upgradeScreen.gameObject.SetActive(true);
        currencyText.text = metaCurrencyManager.GetCurrency().ToString(); 
    }

    void OnRelease()
    {

    }

    /// <summary>
    /// Shows the upgrade's description, its price and the current balance, and remembers it for
    /// BuyClicked. SomeUpgradeSelected is raised only when something listens.
    /// </summary>
    public void SetSelectedUpgrade(Upgrade selectedUpgrade)
    {
        upgSel                  = selectedUpgrade;

        descriptionText.text    = upgSel.GetDescription();
        costText.text           = upgSel.GetPrice().ToString();
        currencyText.text       = metaCurrencyManager.GetCurrency().ToString();

        if (SomeUpgradeSelected != null)
        {
            SomeUpgradeSelected(upgSel);
        }
    }

    /// <summary>
    /// Keeps upgSel, so a later BuyClicked still targets the last selection.
    /// </summary>
    public void BackClicked()
    {
        upgradeScreen.SetActive(false);
        descriptionText.text = string.Empty;
        costText.text = string.Empty;
    }

    /// <summary>
    /// Buys only when a selection exists, all lower levels of its type are bought, the balance
    /// covers the price and it is not already bought. Any failed check returns silently.
    /// </summary>
    public void BuyClicked()
    {
        if(upgSel != null)
        {
            if(checkLowerLevels(upgSel))
            {
                if(metaCurrencyManager.GetCurrency() >= upgSel.GetPrice())
                {
                    if(!upgSel.isBought())
                    {
                        metaCurrencyManager.UseCurrency(upgSel.GetPrice());
                        currencyText.text = metaCurrencyManager.GetCurrency().ToString();

                        SomeUpgradeBought(upgSel);
                        // Saves after the event, so the file reflects what subscribers recorded in
                        // the UpgradeManager.
                        writter.WriteUpgradesToFile();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false when any same-type upgrade with a strictly lower level is unbought. For
    /// example, warrior level 3 fails while warrior level 2 is unbought, while the lowest level
    /// always passes. Types outside the three cases return true.
    /// </summary>
    private bool checkLowerLevels(Upgrade upg)
    {
        // GetType here is Upgrade's own method returning an UpgradeTypes value, not the reflection
        // call.
        switch(upg.GetType())
        {
            case UpgradeTypes.WARRIOR:
                for(int i = 0; i < warriorList.Count; i++)
                {
                    if(warriorList[i].GetLevel() < upg.GetLevel() && !warriorList[i].isBought())
                    {
                        return false;
                    }
                }
                break;
            case UpgradeTypes.STATUS:
                for(int i = 0; i < stasisList.Count; i++)
                {
                    if(stasisList[i].GetLevel() < upg.GetLevel() && !stasisList[i].isBought())
                    {
                        return false;
                    }
                }
                break;
            case UpgradeTypes.MAGE:
                for(int i = 0; i < mageList.Count; i++)
                {
                    if(mageList[i].GetLevel() < upg.GetLevel() && !mageList[i].isBought())
                    {
                        return false;
                    }
                }
                break;
        }

        return true;
    }

    private List<Upgrade> GetUpgradesOfType(UpgradeTypes type)
    {
        List<Upgrade> upgradeTypeList = new List<Upgrade>();

        for(int i = 0; i < displayList.Count; i++)
        {
            if(displayList[i].GetType() == type)
            {
                   upgradeTypeList.Add(displayList[i]);
            }
        }

        return upgradeTypeList;
    }

}
