/*
 * Credits a city with income earned while the game was closed, using the date and time a previous
 * run saved in PlayerPrefs. A new calendar day replaces stored gold with one day's income. A time
 * on the same day becomes a count of income cycles. With no saved time, regular income is started.
 * The timestamp is written on destroy only when changedDay is set, so same-day sessions keep
 * measuring from the earlier saved time.
 */
using UnityEngine;


public class GenerateCoinsOverTime : MonoBehaviour
{
    private City currentCity;
    private bool changedDay;


    void Start()
    {
        currentCity = GetComponent<City>();

        if (PlayerPrefs.HasKey("Year"))
        {
            int loadedYear = PlayerPrefs.GetInt("Year");
            int loadedMonth = PlayerPrefs.GetInt("Month");
            int loadedDay = PlayerPrefs.GetInt("Day");

            int loadedHour = PlayerPrefs.GetInt("Hour");
            int loadedMinute = PlayerPrefs.GetInt("Minute");
            int loadedSeconds = PlayerPrefs.GetInt("Seconds");

            int yeardiff = System.DateTime.Now.Year - loadedYear;
            int monthdiff = System.DateTime.Now.Month - loadedMonth;
            int daydiff = System.DateTime.Now.Day - loadedDay;

            // A differing year or month counts as a new day whatever daydiff is. For example,
            // saved on the 31st and started on the 1st gives a daydiff of -30 but a nonzero
            // monthdiff.
            if ((yeardiff != 0) || (monthdiff != 0) || (daydiff >= 1))
            {
                Debug.Log("next day!");

                currentCity.SetStoredGold(currentCity.CalculateDayIncome());
                changedDay = true;
            }
            else
            {
                int hourdiff = (System.DateTime.Now.Hour - loadedHour) * 60 * 60;
                int minutediff = (System.DateTime.Now.Minute - loadedMinute) * 60;
                int secondsdiff = (System.DateTime.Now.Second - loadedSeconds);

                // Example: saved at 10:15:00 and started at 10:20:30 gives 0 + 300 + 30 = 330
                // seconds. With an interval of 60 that is 5 cycles, and integer division drops the
                // leftover 30 seconds.
                int totalnumbofTimes = (hourdiff + minutediff + secondsdiff) / (int)currentCity.GetIncomeInterval();

                currentCity.CalculateTotalIncomeByNumbOfCycles(totalnumbofTimes);

                changedDay = false;
            }
        }
        else
        {
            changedDay = true;
            currentCity.StartAddingIncome(currentCity.GetIncomeInterval());
        }

    }

    void OnDestroy()
    {
        if (changedDay)
        {
            Debug.Log("Storring the day!");

            PlayerPrefs.SetInt("Year", System.DateTime.Now.Year);
            PlayerPrefs.SetInt("Month", System.DateTime.Now.Month);
            PlayerPrefs.SetInt("Day", System.DateTime.Now.Day);


            PlayerPrefs.SetInt("Hour", System.DateTime.Now.Hour);
            PlayerPrefs.SetInt("Minute", System.DateTime.Now.Minute);
            PlayerPrefs.SetInt("Seconds", System.DateTime.Now.Second);
        }
    }

}
