/*
 * Brightens this object's material to 1.5 times its starting color when its language is picked,
 * and dims it to two thirds otherwise. Scaling always starts from the saved color, so repeated
 * switches never compound.
 */
using UnityEngine;

public class HighlightLanguageButton : MonoBehaviour
{
	[SerializeField]
	bool isDanish;
	Color origColor;

	void Start()
	{
		origColor = renderer.material.color;
		MetaMenuManager.OnLanguageSwitch += SetHighlight;
	}

	void SetHighlight(int language)
	{
		// This button counts as picked for language 0 when isDanish is set, and for language 1
		// when it isn't.
		if(isDanish)
		{	
			if(language == 0)
			{
				renderer.material.color = origColor*1.5f;
			} else
			{
				renderer.material.color = origColor/1.5f;
			}
		} else
		{
			if(language == 1)
			{
				renderer.material.color = origColor*1.5f;
			} else
			{
				renderer.material.color = origColor/1.5f;
			}
		}

	}

	void OnDestroy()
	{
		MetaMenuManager.OnLanguageSwitch -= SetHighlight;
	}
}
