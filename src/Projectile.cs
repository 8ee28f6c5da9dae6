/*
 * Base for pooled projectiles. It holds damage, speed and splash settings, tracks one Enemy target
 * and its EnemyTarget child transform, and returns itself to ProjectileManager when killed. Each
 * frame it lets the subclass move while the target is active, and it calls TargetHit once it sits
 * exactly on the target point. Subscriptions to the enemy's death and goal events make the
 * projectile leave when its target disappears.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public delegate void ImpactWithEnemyDelegate (Enemy enemy);

	public delegate void ProjectileKilledDelegate ();

	public event ImpactWithEnemyDelegate EnemyImpact;

	public event ProjectileKilledDelegate ProjectileKilled;

	protected ProjectileManager projectileManager;

	[SerializeField]
	protected Enemy target;
	
	protected Transform hitTarget;
	
	protected bool isCollided = false;
	
	protected Enumerators.ProjectileTypes type;

	protected Vector3 startingPoint;
	
	[SerializeField]
	protected float maxTravelDistance = 20f;
	
	protected float damage = 5f;
	protected float speed = 5f;
	
	protected float splashRadius = 2f;
	protected float splashDamage = 2f;
	
	protected Vector3 voidVector = Vector3.zero;

	void Awake ()
	{
		projectileManager = GameObject.FindGameObjectWithTag ("ProjectileManager").GetComponent<ProjectileManager> ();
		startingPoint = transform.position;
	}

	void Update ()
	{
		if (target != null && target.gameObject.activeSelf) {
			UpdateOwnPosition ();
		}
		
		// hitTarget is dereferenced every frame, so SetTarget must be called before the component
		// is enabled.
		if (transform.position == hitTarget.position) {
			TargetHit ();
		}
	}

	protected virtual void UpdateOwnPosition ()
	{
		
	}

	protected virtual void TargetHit ()
	{
		Debug.Log ("enemy hit (in projectile)");
	}

	void OnEnable ()
	{
		startingPoint = transform.position;
		isCollided = false;
	}

	void OnDisable ()
	{

	}

	void EnemyDead (Enemy enemy)
	{
		// Once a hit has started, the projectile is handled by TargetHit, so a death caused by
		// that hit does not pool it a second time.
		if (!isCollided) {
			KillProjectile ();
		}
	}

	void EnemyReachedGoal (Enemy enemy)
	{
		KillProjectile ();
	}

	/// <summary>
	/// Unsubscribes from the target, stops a pending Arrow strike by name, parks the object in the
	/// pool and then raises ProjectileKilled.
	/// </summary>
	protected void KillProjectile ()
	{
		if (target) {
			target.selfDead -= EnemyDead;
			target.selfReachedGoal -= EnemyReachedGoal;
		}

		StopCoroutine ("HitAfterStrikeDuration");
		voidVector = Vector3.zero;
		projectileManager.addToPool (gameObject, type);

		if (ProjectileKilled != null) {
			ProjectileKilled ();
		}
	}

	public float GetSplashDamage ()
	{
		return splashDamage;
	}

	public void SetSplashDamage (float damage)
	{
		splashDamage = damage;
	}

	protected void EnemyImpacted (Enemy enemy)
	{
		if (EnemyImpact != null) {
			EnemyImpact (enemy);
		}
	}

	public void SetSplashRadius (float radius)
	{
		splashRadius = radius;
	}

	public float GetSplashRadius ()
	{
		return splashRadius;
	}

	public void SetTarget (Transform target)
	{
		// Drops the events of a previous target so a reused projectile reacts only to its new one.
		if (this.target) {
			this.target.GetComponent<Enemy> ().selfDead -= EnemyDead;
			this.target.GetComponent<Enemy> ().selfReachedGoal -= EnemyReachedGoal;
		}

		this.target = target.GetComponent<Enemy> ();
		hitTarget = this.target.GetComponentInChildren<EnemyTarget> ().transform;

		this.target.selfDead += EnemyDead;
		this.target.selfReachedGoal += EnemyReachedGoal;
	}
	
	public void SetStartingPoint (Vector3 startingPoint)
	{
		this.startingPoint = startingPoint;
		transform.position = startingPoint;
	}

	public void SetDamage (float damage)
	{
		this.damage = damage;
	}

	public float GetDamage ()
	{
		return damage;
	}
	
	public void SetSpeed (float spd)
	{
		speed = spd;
	}
	
	public float GetSpeed ()
	{
		return speed;
	}
	
	public Enumerators.ProjectileTypes GetProjectileType ()
	{
		return type;
	}

	public void SetProporties (float dmg, float spd, float distance)
	{
		damage = dmg;
		speed = spd;
		maxTravelDistance = distance;
	}
}
