/*
 * Moves this object from startTransform's pose to endTransform's pose when the mouse is first
 * pressed, raising OnIntroStarted at the start and OnIntroDone when it ends. A press during the
 * animation snaps straight to the end pose. The coroutine's loop condition then holds, so it
 * finishes and fires OnIntroDone. The static isPlayed flag outlives scene reloads, so after one
 * full play later scenes skip the intro. When the intro finishes and the IsTutorialSeen preference
 * reads 0, which is also GetInt's result for a missing key, the Tutorial scene is loaded.
 */
using UnityEngine;
using System.Collections;

public class GameSunIntro : MonoBehaviour
{
	public delegate void OnIntroEventDelegate();
	public static event OnIntroEventDelegate OnIntroDone;
	public static event OnIntroEventDelegate OnIntroStarted;

	private Vector3 startPosition;
	[SerializeField]private Transform startTransform;
	[SerializeField]private Transform endTransform;
	private Quaternion endRotationQ;

	private bool animating;

	public float step = 1f;

	private Transform thisTransform;
	private static bool isPlayed = false;

	// Use this for initialization
	void Start ()
	{
		this.transform.position = this.startTransform.position;
		this.transform.rotation = this.startTransform.rotation;
		
		this.endRotationQ = this.endTransform.rotation;
		
		// Start always places the object at the start pose first; on a replay it is overridden
		// with the end pose and only this component is destroyed, not the GameObject.
		if(isPlayed)
		{
			this.transform.position = this.endTransform.position;
			this.transform.rotation = this.endRotationQ;
			
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(!animating)
			{
				StartCoroutine(this.animateIntroCoroutine());
				animating = true;
				if(OnIntroStarted != null)
				{
					OnIntroStarted();
				}
			}
			else
			{
				this.transform.position = this.endTransform.position;
				this.transform.rotation = this.endTransform.rotation;
			}
		}
	}

	IEnumerator animateIntroCoroutine()
	{
		while(this.transform.position != this.endTransform.position || this.transform.rotation != this.endRotationQ)
		{
			// Step is log10 of the remaining distance, clamped to 0.2 to 0.6 units per frame: 10
			// units away gives log10 = 1, clamped to 0.6. Close to the end the log is small or
			// negative, so it clamps to 0.2. MoveTowards never overshoots the target.
			float stepDist = Mathf.Clamp(Mathf.Log10(Vector3.Distance(this.transform.position, this.endTransform.position)), 0.2f, 0.6f);

			this.transform.position =  Vector3.MoveTowards(this.transform.position, this.endTransform.position, stepDist);
			this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, this.endRotationQ, step);
			
			yield return null;

		}
		
		isPlayed = true;
		
		if(OnIntroDone != null)
		{
			OnIntroDone();
		}
		
		if(PlayerPrefs.GetInt("IsTutorialSeen") == 0)
		{
			Application.LoadLevel("Tutorial");
		}

		Destroy(this);
	}

	IEnumerator animateIntroInvertCoroutine()
	{
		while(this.transform.position != this.endTransform.position || this.transform.rotation != this.endRotationQ)
		{
			float stepDist = Mathf.Clamp(Mathf.Log(Vector3.Distance(this.thisTransform.position, this.endTransform.position)), 1.4f, 0.5f);
			
			this.transform.position =  Vector3.MoveTowards(this.transform.position, this.endTransform.position, stepDist);
			this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, this.endRotationQ, step);
			
			yield return null;
		}
		
		isPlayed = false;
		
	}
}
