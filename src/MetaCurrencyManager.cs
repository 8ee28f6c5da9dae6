/*
 * Spends, checks and adds the player's meta currency, which is held in the high score manager's
 * data and saved after every change. Spending and adding raise OnMetaCurrencyChanged, and a failed
 * check raises NoMoreMoney. The object survives scene loads.
 */
using UnityEngine;

public class MetaCurrencyManager : MonoBehaviour
{
	private HighscoreManager highScoreManager;

	void Start () 
	{
		DontDestroyOnLoad(gameObject);
        highScoreManager = (HighscoreManager)FindObjectOfType(typeof(HighscoreManager));

		if (highScoreManager == null) { Debug.LogError("Did not find the high score manager"); }
	}

    public delegate void MetaCurrencyAddedDelegate();
    public static event MetaCurrencyAddedDelegate OnMetaCurrencyChanged;

    public delegate void NoMoreMoneyDelegate();
    public static event NoMoreMoneyDelegate NoMoreMoney;

	public bool UseCurrency(int amount)
	{
		// -1 marks an item with no price, and such items are refused.
		if (amount != -1)
		{
			// Spends only if the balance stays at zero or above. A balance of 100 with amount 30
			// leaves 70; amount 120 returns false and changes nothing.
			if (highScoreManager.GetCurrency() - amount >= 0)
			{
				highScoreManager.highscoreData.SubstractCurrency(amount);
				highScoreManager.Save();

                if (OnMetaCurrencyChanged != null) { OnMetaCurrencyChanged(); }

				return true;
			}
			else
			{
				//Player does not have enough money to buy item

				return false;
			}
		}
		else
		{ 
			//Item does not have a price value

			return false;
		}
	}

    /// <summary>
    /// Runs the same test as UseCurrency but leaves the balance untouched.
    /// </summary>
    public bool CheckCurrency(int amount)
    {
        if (amount != -1)
        {
            if (highScoreManager.GetCurrency() - amount >= 0)
            {
                return true;
            }
            else
            {
                NoMoreMoney();
                return false;
            }
        }
        else
        {
            NoMoreMoney();
            return false;
        }
    }

	public void AddCurrency(int amount)
	{
		// Zero and negative amounts are ignored, with no save and no event.
		if (amount > 0)
		{
			highScoreManager.highscoreData.AddCurrency(amount);
			highScoreManager.Save();

            if (OnMetaCurrencyChanged != null) { OnMetaCurrencyChanged(); }
		}
	}

    public int GetCurrency()
    {
        return highScoreManager.GetCurrency();
    }
}
