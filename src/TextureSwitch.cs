/*
 * Gives an object a Danish or English look from the stored Language preference, where 0 is Danish
 * and 1 is English. It either swaps the main texture or, when switchGameObject is set, keeps the
 * object active only if a texture is assigned for that language. The same choice runs on Start, on
 * each enable and on every MetaMenuManager.OnLanguageSwitch event; any other language value
 * changes nothing.
 */
using UnityEngine;

public class TextureSwitch : MonoBehaviour 
{
    [SerializeField]
    private Texture danish_text;
    [SerializeField]
    private Texture english_text;
    [SerializeField]
    private bool switchGameObject;

    /// <summary>
    /// Guards against subscribing twice, since both Start and OnEnable subscribe. It is reset only
    /// in OnDestroy.
    /// </summary>
    private bool isSubscribed = false;

	void Start () 
    {
        if (!isSubscribed)
        {
            MetaMenuManager.OnLanguageSwitch += OnLanguageSwitch;
            isSubscribed = true;
        }

	    if(!switchGameObject)
        {
            // PlayerPrefs.GetInt yields 0 when the key is missing, so Danish is the default.
            if(PlayerPrefs.GetInt("Language") == 0)
            {
                renderer.material.mainTexture = danish_text;
            }
            else if(PlayerPrefs.GetInt("Language") == 1)
            {
                renderer.material.mainTexture = english_text;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Language") == 0)
            {
                // Unity's object truth test is true only while a texture is assigned, so leaving
                // one field empty hides the object for that language.
                if (danish_text)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else if (PlayerPrefs.GetInt("Language") == 1)
            {
                if (english_text)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
	}

    /// <summary>
    /// OnEnable runs before Start on first activation, so the subscription normally happens here.
    /// With no OnDisable, an object hidden below stays subscribed, and a later language switch can
    /// reactivate it.
    /// </summary>
    void OnEnable()
    {
        if (!isSubscribed)
        {
            isSubscribed = true;
            MetaMenuManager.OnLanguageSwitch += OnLanguageSwitch;
        }

        if (!switchGameObject)
        {
            if (PlayerPrefs.GetInt("Language") == 0)
            {
                renderer.material.mainTexture = danish_text;
            }
            else if (PlayerPrefs.GetInt("Language") == 1)
            {
                renderer.material.mainTexture = english_text;
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Language") == 0)
            {
                if (danish_text)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else if (PlayerPrefs.GetInt("Language") == 1)
            {
                if (english_text)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Uses the language passed by the event rather than reading PlayerPrefs.
    /// </summary>
    void OnLanguageSwitch(int language)
    {
        if (!switchGameObject)
        {
            if (language == 0)
            {
                renderer.material.mainTexture = danish_text;
            }
            else if (language == 1)
            {
                renderer.material.mainTexture = english_text;
            }
        }
        else
        {
            if (language == 0)
            {
                if (danish_text)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else if (language == 1)
            {
                if (english_text)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void OnDestroy()
    {
        MetaMenuManager.OnLanguageSwitch -= OnLanguageSwitch;
        isSubscribed = false;
    }
}
