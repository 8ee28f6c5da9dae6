/*
 * Shows the level's gold and life and the meta currency on three text meshes, rewriting all three
 * every frame from references cached once in Start.
 */
using UnityEngine;

public class LevelScoreGUI : MonoBehaviour
{	
	// Serializefield - editable in unity
	[SerializeField] private TextMesh goldCount;
	[SerializeField] private TextMesh lifeCount;
	[SerializeField] private TextMesh sunbeadsCount;

	private ScoreManager scoreManager;
	private MetaCurrencyManager metaCurrencyManager;
	private LevelScore levelScore;

	void Start ()
	{
		scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		levelScore = scoreManager.GetLevelScore();
		metaCurrencyManager = GameObject.FindGameObjectWithTag("MetaCurrencyManager").GetComponent<MetaCurrencyManager>();
	}

	void Update () 
	{
		SetScoreData();
	}

	private void SetScoreData() // Set gold, life, sunbeans
	{
		goldCount.text = levelScore.GetGold().ToString();
		lifeCount.text = levelScore.GetLife().ToString();

		int sunbeads = metaCurrencyManager.GetCurrency();
		// The clamp keeps the display within four digits: 12000 shows as 9999 and -5 as 0, while
		// the stored currency is left unchanged.
		sunbeadsCount.text = Mathf.Clamp(sunbeads, 0, 9999).ToString();
	}
}
