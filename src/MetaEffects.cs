/*
 * Records the experience of city IDs 0 to 4. Each check reports the first city whose experience
 * differs from the last record, then records again. The object survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MetaEffects : MonoBehaviour {

    private HighscoreManager hsm;
    private Dictionary<int, int> scoreSnapShots = new Dictionary<int, int>();

    void Start ()
    {
        DontDestroyOnLoad(gameObject);
        hsm = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>();
    }

    void TakeSnapShot()
    {
        for (int i = 0; i < 5; i++)
        {
            scoreSnapShots[i] = hsm.GetCityExperienceByCityId(i);           
        }  
    }

    public void CheckSnapsshotChanged()
    {
        // On the first call the dictionary is empty, so this only takes the initial snapshot.
        foreach (KeyValuePair<int, int> cityExperiencePair in scoreSnapShots)
        {
            if (cityExperiencePair.Value != hsm.GetCityExperienceByCityId(cityExperiencePair.Key))
            {
                OnSnapshotChanged(cityExperiencePair.Key);
                // Only the first changed city is reported.
                break;
            }
        }
        TakeSnapShot();
    }

    private void OnSnapshotChanged(int cityID)
    {
        Debug.Log("Something changed!");
    }
}
