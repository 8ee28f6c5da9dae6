/*
 * Forwards clicks on this object's Clickable to BackClicked on the UpgradeManagerGUI found by tag;
 * the handler is attached once in Start.
 */
using UnityEngine;

public class UpgradeBackButton : MonoBehaviour
{
    private UpgradeManagerGUI upgradeManager;

    private Clickable clickable;

    #region unity methods

    // Use this for initialization
    void Start () 
    {
        upgradeManager = GameObject.FindGameObjectWithTag("UpgradeManager").GetComponent<UpgradeManagerGUI>();
        clickable = GetComponent<Clickable>();
        clickable.OnClick += OnClick;
    }

    #endregion

    private void OnClick()
    {
        upgradeManager.BackClicked();
    }
}
