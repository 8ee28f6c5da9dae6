/*
 * Shows a "+bounty" text at a position whenever an enemy raises its pop-up event. Hidden text
 * objects are reused from a pool, and a new one is made from the prefab only when the pool is
 * empty. Each shown text leaves the pool, stays visible for showTime seconds, then is hidden and
 * returned to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameFloatingText : MonoBehaviour
{
    [SerializeField]
    private GameObject floatingTextPrefab;
    [SerializeField]
    private int showTime = 2;

    private List<GameObject> textPool = new List<GameObject>();
    void OnEnable()
    {
        Enemy.popUpFloatingText += callFloatingText;
    }
    void OnDisable()
    {
        Enemy.popUpFloatingText -= callFloatingText;
    }
    private void callFloatingText(Vector3 position, int bounty)
    {
        // The first pooled object is used, and ShowText removes it from the list so the next call
        // picks a different one.
        if (textPool.Count > 0)
        {
            textPool[0].transform.position = position;
            textPool[0].GetComponent<TextMesh>().text = "+" + bounty;
            StartCoroutine(ShowText(textPool[0]));
        }
        else
        {
            GameObject temp = Instantiate(floatingTextPrefab) as GameObject;
            temp.SetActive(false);
            temp.transform.position = position;
            temp.GetComponent<TextMesh>().text = "+" + bounty;
            StartCoroutine(ShowText(temp));
        }
    }
    IEnumerator ShowText(GameObject text)
    {
        text.SetActive(true);
        textPool.Remove(text);
        // showTime is an int, so the delay is always a whole number of seconds.
        yield return new WaitForSeconds(showTime);
        text.SetActive(false);
        textPool.Add(text);
    }
    void OnDestroy()
    {
        Enemy.popUpFloatingText -= callFloatingText;
    }
}
