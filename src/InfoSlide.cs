using UnityEngine;

// This script holds references to the info panels in the tutorials.
// It contains its own textures in danish and english, and the text within.
// Choice of texture selection is chosen depending on the current language selection in the options menu.

[System.Serializable]
public class InfoSlide : MonoBehaviour {

	[SerializeField] Texture danishTexture;
	[SerializeField] Texture englishTexture;
	[SerializeField] string infoText;

	public string GetInfoText() { return infoText; }
	public Texture GetDanishTexture() { return danishTexture; }
	public Texture GetEnglishTexture() { return englishTexture; }
}
