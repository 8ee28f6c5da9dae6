using UnityEngine;

// This script holds info on a slide in the tutorial, describing a certain enemy type.
// It's in the object EnemyTutorial along with the selected enemy type picked up in the editor,
// and which texture (text info + image) to use depending on language selection.
[System.Serializable]
public class EnemySlide : MonoBehaviour {
	[SerializeField] Enumerators.EnemyTypes enemyType;
	[SerializeField] Texture danishTexture;
	[SerializeField] Texture englishTexture;
	[SerializeField] string infoText;
	
	public Enumerators.EnemyTypes GetEnemyType() { return enemyType; }
	public string GetInfoText() { return infoText; }
	public Texture GetDanishTexture() { return danishTexture; }
	public Texture GetEnglishTexture() { return englishTexture; }
}
