/*
 * Holds the designer-set list of upgrades on offer and buys them. Other components inject the
 * currency manager, upgrade manager and GUI through the setters. BuyUpgrade spends the price and,
 * on success, registers the upgrade and marks it bought. Start only logs missing managers, so the
 * setters must run before this component's first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeShop : MonoBehaviour {

	private UpgradeManager 		        upgradeManager;
    private UpgradeManagerGUI           upgradeManagerGUI;

	private MetaCurrencyManager 		metaCurrencyManager;

	[SerializeField]
	private List<Upgrade> 		        upgradesToBuy = new List<Upgrade>();


	private bool						enoughMoney = true;
	
	void Start ()
	{
		if(metaCurrencyManager == null)
		{
			Debug.LogError("No MetaCurrencyManager found!");
		}

		if(upgradeManager == null)
		{
			Debug.LogError("No upgrade manager found!");
		}
        
        // Forwards whatever GUI reference is set at this moment. UpgradeManagerGUI.Start supplies
        // it, so the value passed depends on which Start runs first.
        foreach(Upgrade upgrade in upgradesToBuy)
        {
            upgrade.SetUpgradeManagerGUI(upgradeManagerGUI);
        }
	}

	//set metacurrency manager
	public void SetMetaCurrencyManager(MetaCurrencyManager mcm)
	{
		metaCurrencyManager = mcm;
	}

	//set upgrademanager
	public void setUpgradeManager(UpgradeManager upg)
	{
		upgradeManager = upg;
	}

	//set upgrademanager gui
	public void SetUpgradeManagerGUI(UpgradeManagerGUI upgradeManagerGUI)
	{
		this.upgradeManagerGUI = upgradeManagerGUI;
	}

	//Check for already bought upgrades
	public void CheckForAlreadyBoughtUpgrades(List<Upgrade> boughtUpgrades)
	{
		if(boughtUpgrades.Count != 0)
		{
			for(int i = 0; i < boughtUpgrades.Count; i ++)
			{
				for(int j = 0; j < upgradesToBuy.Count; j ++)
				{
					if(boughtUpgrades[i].GetLevel() == upgradesToBuy[j].GetLevel() && boughtUpgrades[i].GetType() == upgradesToBuy[j].GetType())
					{
					}
				}
			}
		}
	}

	//get upgrades to buy
	public List<Upgrade> GetUpgradesToBuy()
	{
		return upgradesToBuy;
	}

	public void BuyUpgrade(Upgrade theUpgrade)
	{
		// UseCurrency's result decides the outcome. On failure nothing is registered and
		// enoughMoney is cleared.
		if(metaCurrencyManager.UseCurrency(theUpgrade.GetPrice()))
		{
			upgradeManager.AddUpgrade(theUpgrade);
			theUpgrade.boughtUpgrade();
		}
		else
		{
			enoughMoney = false;
		}
	}

	IEnumerator ResetEnoughMoney()
	{
		yield return new WaitForSeconds(2);
		enoughMoney = true;
	}


}
