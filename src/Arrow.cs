/*
 * Draws an arrow as a beam stretched from its starting point to the enemy's target point, then
 * deals piercing damage once strikeDuration has passed. UpdateOwnPosition, called from the base
 * Update, reshapes the beam each frame, and a coroutine started on enable ends the shot.
 */
using UnityEngine;
using System.Collections;

public class Arrow : Projectile
{
	[SerializeField]
	private float strikeDuration = 0.25f;
	private float shotTimeStamp;

	void Start ()
	{
		type = Enumerators.ProjectileTypes.ARROW;
		OnEnable ();
	}

	void OnEnable ()
	{
		shotTimeStamp = Time.time;
		UpdateOwnPosition ();
		StartCoroutine ("HitAfterStrikeDuration");
	}

	protected override void TargetHit ()
	{
		isCollided = true;
		target.TakePiercingDamage (damage);
		EnemyImpacted (target);
		KillProjectile ();                                
	}

	protected override void UpdateOwnPosition ()
	{
		CalculateNewTransform ();
	}
	
	void CalculateNewTransform ()
	{
		if (hitTarget == null) {
			return;
		}
		
		float distance = Vector3.Distance (startingPoint, hitTarget.position);
		
		if (Vector3.Distance (startingPoint, hitTarget.position) < 100) {
			// Length along z is the full distance, and width grows with elapsed time, e.g. 0.125 s
			// into a 0.25 s strike gives 0.05.
			gameObject.transform.localScale = new Vector3 ((Time.time - shotTimeStamp) / strikeDuration * 0.1f, 
			                                               (Time.time - shotTimeStamp) / strikeDuration * 0.1f
			                                               , distance);
			gameObject.transform.position = (startingPoint + hitTarget.position) / 2;
			
			gameObject.transform.LookAt (gameObject.transform.position + (hitTarget.position - 
				gameObject.transform.position).normalized);
			
		} else {
			// A distance of 100 or more ends the shot without damage.
			KillProjectile ();
		}
	}
	
	IEnumerator HitAfterStrikeDuration ()
	{
		yield return new WaitForSeconds (strikeDuration);
		TargetHit ();
	}
}
