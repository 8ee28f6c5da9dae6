/*
 * While enabled, blinks its child objects in a loop: shown for 0.67 seconds, hidden for 3 seconds,
 * with OnSlowRadiusEnabled raised each time they are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowTowerRadius : MonoBehaviour
{
    private void OnEnable()
    {
        // Runs on every enable, so each activation restarts the blink cycle with the children
        // shown.
        StartCoroutine("ShowForAWhileCo");
    }

    public delegate void SlowTowerRadiusDelegate();
    public event SlowTowerRadiusDelegate OnSlowRadiusEnabled;

    public void Show()
    {
        foreach (Transform child in transform) {
            child.gameObject.SetActive(true);
        }

        if (OnSlowRadiusEnabled != null) {
            OnSlowRadiusEnabled();
        }
    }

    public void Hide()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    IEnumerator ShowForAWhileCo()
    {
        while (true)
        {
            Show();
            yield return new WaitForSeconds(0.67f);
            Hide();
            yield return new WaitForSeconds(3);
        }
    }
}
