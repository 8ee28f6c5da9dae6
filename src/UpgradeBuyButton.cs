/*
 * Forwards clicks on this object's Clickable to BuyClicked on the UpgradeManagerGUI found by tag,
 * only while enabled.
 */
using UnityEngine;

public class UpgradeBuyButton : MonoBehaviour
{
    private UpgradeManagerGUI upgradeManager;

    private Clickable clickable;

    #region mono events
    /// <summary>
    /// Awake runs before the first OnEnable, so clickable is already set when OnEnable subscribes.
    /// </summary>
    void Awake()
    {
        upgradeManager = GameObject.FindGameObjectWithTag("UpgradeManager").GetComponent<UpgradeManagerGUI>();
        clickable = GetComponent<Clickable>();
    }

    void OnEnable()
    {
        clickable.OnClick += OnClick;
    }

    void OnDisable()
    {
        clickable.OnClick -= OnClick;
    }

    #endregion

    #region private methods

    private void OnClick()
    {
        upgradeManager.BuyClicked();
    }

    #endregion
}
