/*
 * Acts as one of three difficulty toggles: a click shows this button's renderer and raises
 * onSelectedNormal, and selecting the casual or hard button hides it. Pressing start drops the
 * cross-button subscriptions but keeps the click handler.
 */
using UnityEngine;
public class NormalButton : MonoBehaviour
{
    public delegate void onSelectedNormalDelegate();
    public static event onSelectedNormalDelegate onSelectedNormal;

    void Start()
    {
        GetComponent<Clickable>().OnClick += OnClick;
        
        CasualButton.onSelectedCasual += onSelectedCasual;
        HardButton.onSelectedHard += OnSelectedHard;
        StartButton.OnPressedStart += ResetEvents;
    }

    public void ResetEvents()
    {
        CasualButton.onSelectedCasual -= onSelectedCasual;
        HardButton.onSelectedHard -= OnSelectedHard;
        // OnDestroy also calls this; removing a handler that is no longer attached has no effect.
        StartButton.OnPressedStart -= ResetEvents;
    }

    void OnDestroy()
    {
        ResetEvents();
    }
    
    void OnClick()
    {
        renderer.enabled = true;
        onSelectedNormal();
    }

    void onSelectedCasual()
    {
        renderer.enabled = false;
    }

    void OnSelectedHard()
    {
        renderer.enabled = false;
    }
}
