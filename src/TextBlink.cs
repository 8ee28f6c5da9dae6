/*
 * Cycles this object's material colour between red and blue in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class TextBlink : MonoBehaviour
{

    [SerializeField]
    private int seconds;

    void Start()
    {
        StartCoroutine(FadeOutMaterial(renderer.material));
    }

    IEnumerator FadeOutMaterial(Material mat)
    {
        float t = 0f;
        float rate = 1f / seconds;
        while (t < 1)
        {
            t += Time.deltaTime * rate;
            // With seconds = 2, lerp climbs from 0 to 1 over two seconds of game time, then falls
            // back.
            float lerp = Mathf.PingPong(Time.time, seconds) / seconds;
            mat.color = Color.Lerp(Color.red, Color.blue, lerp);
            yield return null;
        }
    }
}
