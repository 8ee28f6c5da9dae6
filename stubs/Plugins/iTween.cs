// Stand-in for the iTween plug-in: a small working replacement of the two calls the game makes.
// ScaleTo scales an object from its scale to "scale" over "time" seconds, once, looped or
// ping-ponged ("loopType"); Stop ends every tween on the object where it stands.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	Vector3 from, to;
	float duration, elapsed;
	LoopType loop;

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = args.ContainsKey("scale") ? (Vector3)args["scale"] : tween.from;
		tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.loop = args.ContainsKey("loopType") ? (LoopType)args["loopType"] : LoopType.none;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0 ? elapsed / duration : 1f;
		if (loop == LoopType.loop) t = Mathf.Repeat(t, 1f);
		else if (loop == LoopType.pingPong) t = Mathf.PingPong(t, 1f);
		transform.localScale = Vector3.Lerp(from, to, t);
		if (loop == LoopType.none && t >= 1f) Destroy(this);
	}
}
