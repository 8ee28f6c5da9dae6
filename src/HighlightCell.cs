using UnityEngine;
using System.Collections;

public class HighlightCell : MonoBehaviour {

	// Highlight info panel buttons to be explored in the tutorial
	Vector3 originalScale;

	void Start ()
	{
		originalScale = transform.localScale;
		OnEnable();
	}

	void OnEnable()
	{
		iTween.ScaleTo(gameObject,
		               new Hashtable() { {"scale", gameObject.transform.localScale*1.1f}, {"time", 0.5f}, {"loopType", iTween.LoopType.pingPong} });
	}

	void OnDisable()
	{
		iTween.Stop(gameObject);
		transform.localScale = originalScale;
	}
}
