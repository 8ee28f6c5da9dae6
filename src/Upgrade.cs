/*
 * A buyable upgrade in the menu that shows or hides its renderer as the UpgradeManagerGUI reports
 * selections and purchases. Until bought, it listens to both GUI events and is visible only while
 * selected. Once bought, it stops listening and stays visible with its bought look. Clicks are
 * forwarded to the GUI as a selection.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour
{
    [SerializeField]
    private string upgradeName;
    [SerializeField]
    private int price;
    [SerializeField]
    private Enumerators.UpgradeTypes type;
    [SerializeField]
    private Enumerators.UpgradeLevels level;
    [SerializeField]
    private Texture selectedTexture;
    [SerializeField]
    private Texture boughtTexture;
    [SerializeField]
    private Material boughtMaterial;
	private bool bought;
	private UpgradeManagerGUI upgradeManagerGUI;
    private Clickable clickable;
    [SerializeField]
    private string descriptionEN = "english";
    [SerializeField]
    private string descriptionDK = "...";


    void OnEnable()
    {

        // upgradeManagerGUI must be set through SetUpgradeManagerGUI before this runs, because the
        // unbought branch subscribes to it and OnDisable unsubscribes from it.
        if (!bought)
        {
            upgradeManagerGUI.SomeUpgradeBought += SomeUpgradeBought;
            upgradeManagerGUI.SomeUpgradeSelected += SomeUpgradeSelected;
            renderer.material.mainTexture = selectedTexture;
            renderer.enabled = false;
        }
        else
        {
            renderer.material.mainTexture = boughtTexture;
            renderer.enabled = true;
        }
        clickable = GetComponent<Clickable>();
        clickable.OnClick += OnClick;           
    }

    void OnDisable()
    {
        clickable.OnClick-=OnClick;
        upgradeManagerGUI.SomeUpgradeBought -= SomeUpgradeBought;
        upgradeManagerGUI.SomeUpgradeSelected -= SomeUpgradeSelected;
    }

    private void SomeUpgradeSelected(Upgrade selectedUpgrade)
    {
        if (selectedUpgrade == this)
        {
            renderer.enabled = true;
        }else if (!bought)
        {
            renderer.enabled = false;
        }
    }

    private void SomeUpgradeBought(Upgrade boughtUpgrade)
    {
        if (boughtUpgrade == this)
        {
            this.boughtUpgrade();
        }else
        {
            // Another upgrade was bought, so this unbought one hides; bought upgrades no longer
            // receive this event.
            renderer.enabled = false;
        }
    }

    private void OnClick()
    {
        upgradeManagerGUI.SetSelectedUpgrade(this);
        
    }

    public void SetUpgradeManagerGUI(UpgradeManagerGUI upgradeManagerGUI)
    {
        this.upgradeManagerGUI = upgradeManagerGUI;
    }

    public void boughtUpgrade()
    {
        // Looks up the GUI itself rather than using the stored reference, then unsubscribes so
        // later selections and purchases no longer hide this upgrade.
        upgradeManagerGUI = (UpgradeManagerGUI)FindObjectOfType(typeof(UpgradeManagerGUI));
        this.bought = true;
        this.renderer.material = boughtMaterial;
        renderer.enabled = true;
        upgradeManagerGUI.SomeUpgradeSelected -= SomeUpgradeSelected;
        upgradeManagerGUI.SomeUpgradeBought -= SomeUpgradeBought;
    }

    public bool isBought()
    {
        return bought;
    }

    public Enumerators.UpgradeLevels GetLevel()
    {
        return level;
    }

    public Enumerators.UpgradeTypes GetType()
    {
        return type;
    }

    public string GetName()
    { return upgradeName; }

    public string GetDescription()
    {
        // Language 0 gives the Danish text and any other value gives English. PlayerPrefs.GetInt
        // returns 0 when the key was never set, so Danish is the default.
        int lang = PlayerPrefs.GetInt("Language");
        if(lang == 0)
        {
            return descriptionDK;
        }else
        {
            return descriptionEN;
        }
    }

    public int GetPrice()
    { return price; }
}
