/*
 * Shows the player's bead count from the highscore manager and refreshes it whenever the currency
 * change event fires.
 */
using UnityEngine;

public class MetaCurrencyDisplay : MonoBehaviour {

	[SerializeField]
	private TextMesh sunbeadsCount;
	
	private MetaCurrencyManager metaCurrencyManager; 
	
	// Use this for initialization
	void Start () {
		MetaCurrencyManager.OnMetaCurrencyChanged += SetScoreData;
		sunbeadsCount.text = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>().GetCurrency().ToString();
	}
	
	private void SetScoreData() {
		int sunbeads = GameObject.FindGameObjectWithTag("HighscoreManager").GetComponent<HighscoreManager>().GetCurrency();
		// Updates are clamped to 0–999999, so 1234567 shows as 999999; the first value set in
		// Start is not clamped.
		sunbeadsCount.text = Mathf.Clamp(sunbeads, 0, 999999).ToString();
	}
	
	void OnDestroy() {
		MetaCurrencyManager.OnMetaCurrencyChanged -= SetScoreData;
	}
}
