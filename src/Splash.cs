/*
 * Flies straight at the target point. On arrival it shows a scaled explosion and damages the
 * target plus tagged enemies around it.
 */
using UnityEngine;

public class Splash : Projectile
{
	[SerializeField]
	private GameObject splashImage;
	[SerializeField]
	private LayerMask layermask;

	void Start ()
	{
		type = Enumerators.ProjectileTypes.SPLASH;
	}

	protected override void TargetHit ()
	{
		isCollided = true;
		
		Projectile splashObj = projectileManager.GetProjectile (Enumerators.ProjectileTypes.EXPLOSION);
		splashObj.transform.position = target.transform.position;
		splashObj.transform.localScale = Vector3.one * splashRadius;
		splashObj.enabled = true;

		Collider[] collider = Physics.OverlapSphere (transform.position, splashRadius, layermask);

		foreach (Collider item in collider) {
			if (item.gameObject.tag == "Enemy") {
				// Enemies within splashRadius on layermask take splashDamage, and the main target
				// then also takes full damage, e.g. 2 + 5 = 7 with the default values if it is
				// inside too.
				item.GetComponent<Enemy> ().TakeDamage (splashDamage);
			}
		}

		target.TakeDamage (damage);
		EnemyImpacted (target);

		projectileManager.addToPool (gameObject, type);
		
	}

	protected override void UpdateOwnPosition ()
	{
		transform.position = Vector3.MoveTowards (transform.position, hitTarget.position, speed * Time.deltaTime);
	}
}
