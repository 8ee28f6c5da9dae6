/*
 * Raises OnClicked whenever the sibling Clickable reports a click, listening only while enabled;
 * the two tutorial button types derive from it.
 */
using UnityEngine;

public abstract class TutorialButton : MonoBehaviour {

    private Clickable clickable;

    public delegate void MouseEventDelegate();
    public event MouseEventDelegate OnClicked;

    private void Awake() {
    
        this.clickable = GetComponent<Clickable>();
    
    }
    
    private void OnEnable() {
    
        clickable.OnClick += new Clickable.OnClickDelegate(OnClick);
    
    }

    private void OnDisable() {
    
        // A new delegate still removes the handler, because delegates compare equal by target and
        // method.
        clickable.OnClick -= new Clickable.OnClickDelegate(OnClick);
    
    }

    protected virtual void OnClick() {
    
        if(OnClicked != null) {
            this.OnClicked();
        }
    
    }

}
