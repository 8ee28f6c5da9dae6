/*
 * Keeps one queue of spare objects per projectile type and hands them out, creating new instances
 * from the prefabs when a queue is empty. Returned objects are moved far away and their Projectile
 * component is disabled. Callers enable it again, which reruns OnEnable setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileManager : MonoBehaviour
{
	[SerializeField]
	private
	GameObject splash;

	[SerializeField]
	private
	GameObject explosion;

	[SerializeField]
	private
	GameObject arrow;
	
	private float splashRadius;
	
	private Queue<GameObject> splashPool = new Queue<GameObject>();
	private Queue<GameObject> explosionPool = new Queue<GameObject>();
	private Queue<GameObject> arrowPool = new Queue<GameObject>();

	public Projectile GetProjectile (Enumerators.ProjectileTypes type)
	{
		return GetProjectileObj (type).GetComponent<Projectile> ();
	}
	
	public GameObject GetProjectileObj (Enumerators.ProjectileTypes type)
	{
		GameObject pooledObject = null;
		
		switch (type) {
		case Enumerators.ProjectileTypes.ARROW:
			if (arrowPool.Count != 0) {
				pooledObject = arrowPool.Dequeue ();
			} else {
				pooledObject = Instantiate (arrow, Vector3.zero, Quaternion.identity) as GameObject;
			}
			break;
			
		case Enumerators.ProjectileTypes.EXPLOSION:
			if (explosionPool.Count != 0) {
				pooledObject = explosionPool.Dequeue ();
				// A reused explosion restarts its animation and timer here; new ones set the timer
				// in Start and OnEnable.
				pooledObject.GetComponent<explode>().reset();
				
			} else {
				pooledObject = Instantiate (explosion, Vector3.zero, Quaternion.identity) as GameObject;
			}
			break;
			
		case Enumerators.ProjectileTypes.SPLASH:
			if (splashPool.Count != 0) {
				pooledObject = splashPool.Dequeue ();
			} else {
				pooledObject = Instantiate (splash, Vector3.zero, Quaternion.identity) as GameObject;
			}
			break;
		}
		
		// Every handed-out object is parented under the manager.
		pooledObject.transform.parent = transform;

		
		return pooledObject;
	}
	
	public void addToPool (GameObject go, Enumerators.ProjectileTypes type)
	{
		// Parked at (1000, 1000, 1000) out of view; the GameObject stays active.
		go.transform.position = new Vector3 (1000, 1000, 1000);
		go.transform.rotation = Quaternion.identity;
		
		switch (type) {
		case Enumerators.ProjectileTypes.ARROW:
			arrowPool.Enqueue (go);
			break;
		case Enumerators.ProjectileTypes.EXPLOSION:
			explosionPool.Enqueue (go);
			break;
		case Enumerators.ProjectileTypes.SPLASH:
			splashPool.Enqueue (go);
			break;
		// Other types are not queued but are still disabled below.
		default:
			break;
		}
		
		go.GetComponent<Projectile> ().enabled = false;
	}
}
