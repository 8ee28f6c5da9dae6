/*
 * When exploded, the bomb damages each enemy collider, or collider whose parent is tagged Enemy,
 * inside explosionRadious, and plays its sound. One second later it hides its renderers and hands
 * itself back to SelectionManager's pool. OnEnable makes the renderers visible again for the next
 * use.
 */
using UnityEngine;
using System.Collections;

public class Bomb : Item
{
	[SerializeField]
	private float explosionRadious;
	private float explosionTime = 0.2f;
	private GameObject bombEffect;
	[SerializeField]
	private float damage = 10;
	
	private MetaCurrencyManager metaCurrency;
	private Shop shopManager;

	/// <summary>
	/// Static, so the count of damaged enemy colliders is shared by all bombs and keeps growing
	/// across explosions; each hit is reported with the running total.
	/// </summary>
	public static int enemyCount = 0;
	
	private ScoreManager scoreManager ;
	void Awake ()
	{
		type = Enumerators.ItemTypes.BOMB;
		bombEffect = transform.FindChild ("FireExplosion").gameObject;
		bombEffect.transform.localScale = new Vector3 (explosionRadious, explosionRadious, explosionRadious);
		
		bombEffect.transform.position = transform.position;
	}
	
	public void Explode ()
	{
		gameObject.SetActive (true);
		bombEffect.transform.position = transform.position;
		bombEffect.SetActive (true);
		
		// Colliders hit directly carry the Enemy component, while child colliders are matched
		// through their parent's tag instead.
		Collider[] cols = Physics.OverlapSphere (transform.position, explosionRadious);
		
		foreach (Collider col in cols) {
			GameObject go = col.gameObject;
			
			if (go.tag == "Enemy" && go.GetComponent<Enemy> () != null) {
				if (GA_Enable.GAEnable)
				{
					enemyCount++;
					scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();

					GA.API.Design.NewEvent("Number of Enemies Exploded on " + scoreManager.currentLevel ,
					                       enemyCount);
				}
				go.GetComponent<Enemy> ().TakePiercingDamage (damage);
			} else if (go.transform.parent != null && go.transform.parent.tag == "Enemy") {
				if (GA_Enable.GAEnable)
				{
					enemyCount++;
					scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
					GA.API.Design.NewEvent("Number of Enemies Exploded on " + scoreManager.currentLevel ,
					                       enemyCount);
				}
				go.transform.parent.GetComponent<Enemy> ().TakePiercingDamage (damage);
			}
		}
		audio.Play ();

		StartCoroutine (waitTime ());

	}
	
	void OnEnable ()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer> ();
		
		foreach (Renderer renderer in renderers) {
			renderer.enabled = true;
		}
	}

	IEnumerator waitTime ()
	{
		// Waits for the hide step to finish, so the bomb is pooled only after its renderers are
		// off.
		yield return StartCoroutine (HideAfter ());
		SelectionManager.poolSelectedObject (this);

	}

	IEnumerator HideAfter ()
	{
		yield return new WaitForSeconds (1);
		
		Renderer[] renderers = GetComponentsInChildren<Renderer> ();

		
		foreach (Renderer renderer in renderers) {
			renderer.enabled = false;
		}
	}
}
