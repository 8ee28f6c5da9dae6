/*
 * Turns a tower into a timed projectile launcher. Trigger enter and exit events, plus enemy death
 * and goal events, keep a list of enemies in range. A coroutine started in OnEnable aims at the
 * listed enemy with the smallest GetPathDistance() and fires a projectile from the
 * ProjectileManager every shootDelay seconds. Stats arrive through SetProporties or the single
 * setters. Each shot also sets the "Shoot" animator trigger, flashes the ShootingBehaviour rays
 * and raises the static SomeoneShot event. OnDisable unsubscribes the handlers and empties the
 * target list, so a re-enabled tower starts with no targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public delegate void SomeoneShotDelegate(Projectile projectile);
    /// <summary>
    /// Static, so it is shared by every Shooter and subscribers hear all towers' shots. It is
    /// raised only when a projectile was actually handed out.
    /// </summary>
    public static event SomeoneShotDelegate SomeoneShot;

    public void SetShootDelay(float delay)
    {
        shootDelay = delay;
    }
    public float GetShootDelay()
    {
        return shootDelay;
    }

    /// <summary>
    /// Read again on each coroutine pass, so a new value from SetShootDelay applies after the wait
    /// already in progress ends.
    /// </summary>
    float shootDelay;
    float bulletSpeed;
    float bulletDamage;
    float splashRadius;
    float splashDamage;
    /// <summary>
    /// Start sets this to half of Tower.GetRange(), and every projectile receives it through
    /// SetProporties.
    /// </summary>
    float range;
    [SerializeField]
    Enumerators.UpgradeTypes upgradeType;
    Enumerators.ProjectileTypes bulletType;
    /// <summary>
    /// Used as the y of the start point only when shotPosition is not assigned.
    /// </summary>
    float shootFromHeight;
    Animator anim;
    [SerializeField]
    Transform shotPosition;
    /// <summary>
    /// Collider radius as authored, captured once so each enable rescales from it instead of
    /// compounding; with radius 1 and tower range 4 it is 4 every time, not 4 then 16.
    /// </summary>
    float originalRadius;
    bool init;

    ProjectileManager projectileManager;
    Transform currentTarget;
    /// <summary>
    /// Every entry here was subscribed through AddTarget, so entries must leave through
    /// RemoveTarget to drop those per-enemy subscriptions.
    /// </summary>
    List<Transform> targets = new List<Transform>();

    List<Upgrade> upgrades;

    /// <summary>
    /// When true, SetProporties scales stats by the manager's stats modifier; OnDisable resets it
    /// to false.
    /// </summary>
    bool fourPlus;

    Projectile _tempProjectileObject;
    // Use this for initialization

    private void Start()
    {
        anim = GetComponentInChildren<Animator>();
        projectileManager = GameObject.FindGameObjectWithTag("ProjectileManager").GetComponent<ProjectileManager>();
        range = gameObject.GetComponent<Tower>().GetRange() / 2;
        shootingBehaviour = GetComponent<ShootingBehaviour>();
    }

    ShootingBehaviour shootingBehaviour;
    private void OnEnable()
    {
        if (!init)
        {
            // The first OnEnable runs before Start, so the authored radius is captured here rather
            // than in Start.
            originalRadius = gameObject.GetComponent<SphereCollider>().radius;
            init = true;
        }
        Enemy.onEnemyReachedGoal += EnemyReachedGoal;
        Enemy.onEnemyDead += EnemyDead;
        gameObject.GetComponent<SphereCollider>().radius = originalRadius * gameObject.GetComponent<Tower>().GetRange();
        // Started by name so that the string StopCoroutine in OnDisable can stop this same
        // coroutine.
        StartCoroutine("ShootingCoroutine");
    }
    private void OnDisable()
    {
        Enemy.onEnemyReachedGoal -= EnemyReachedGoal;
        Enemy.onEnemyDead -= EnemyDead;
        // Loops over a copy because RemoveTarget removes from the list; the check skips destroyed
        // transforms.
        foreach (Transform target in targets.ToArray()) { if (target) { RemoveTarget(target); } }
        targets.Clear();
        currentTarget = null;
        fourPlus = false;
        StopCoroutine("ShootingCoroutine");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            // Guards against adding, and subscribing to, the same enemy twice.
            if (!targets.Contains(other.transform))
            {
                AddTarget(other.transform);
            }
            // The list cannot be empty here, because the entering enemy is in it. The loop then
            // switches to any target with a smaller path distance: with the current target at 5
            // and the newcomer at 3, the newcomer becomes currentTarget.
            currentTarget = targets[0];
            float minimumPathDistance = float.MaxValue;
            foreach (Transform target in targets)
            {
                if (target.GetComponent<Enemy>().GetPathDistance() < minimumPathDistance)
                {
                    minimumPathDistance = target.GetComponent<Enemy>().GetPathDistance();
                    currentTarget = target;
                }
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            // Clearing it makes the coroutine pick again on its next pass.
            if (currentTarget == other.transform) { currentTarget = null; }
            RemoveTarget(other.transform);
        }
    }
    IEnumerator ShootingCoroutine()
    {
        while (true)
        {
            if (currentTarget != null)
            {
                // A deactivated target is dropped as current but stays in the list; the selection
                // below can pick it again if its path distance is lowest.
                if (!currentTarget.gameObject.activeSelf)
                {
                    currentTarget = null;
                }
            }
            if (currentTarget == null)
            {
                // Same rule as on trigger enter: the smallest GetPathDistance() wins; with no
                // targets, currentTarget stays null and nothing fires.
                if (targets.Count > 0)
                {
                    float currentDistance = float.MaxValue;
                    foreach (Transform enemyTransform in targets)
                    {
                        if (enemyTransform.GetComponent<Enemy>().GetPathDistance() < currentDistance)
                        {
                            currentDistance = enemyTransform.GetComponent<Enemy>().GetPathDistance();
                            currentTarget = enemyTransform;
                        }
                    }
                }
            }

            if (currentTarget)
            {
                // May return null. The miss is then logged, but the animation trigger and rays
                // below still run.
                _tempProjectileObject = projectileManager.GetProjectile(bulletType);
                if (_tempProjectileObject != null)
                {
                    if (shotPosition)
                    {
                        _tempProjectileObject.SetStartingPoint(new Vector3(shotPosition.transform.position.x, shotPosition.transform.position.y, shotPosition.transform.position.z));
                    }
                    else
                    {
                        _tempProjectileObject.SetStartingPoint(new Vector3(transform.position.x, shootFromHeight, transform.position.z));
                    }
                    _tempProjectileObject.SetTarget(currentTarget.transform);
                    _tempProjectileObject.SetProporties(bulletDamage, bulletSpeed, range);
                    // Splash values reach the projectile only for SPLASH bullets.
                    if (bulletType == Enumerators.ProjectileTypes.SPLASH)
                    {
                        _tempProjectileObject.SetSplashRadius(splashRadius);
                        _tempProjectileObject.SetSplashDamage(splashDamage);
                    }
                    // Enabled only after the start point, target and stats are set.
                    _tempProjectileObject.enabled = true;
                }
                else
                {
                    Debug.Log("No game object was handed from the projectileManager, type requested: " + bulletType.ToString());
                }

                if (shootingBehaviour)
                {
                    shootingBehaviour.ShowRays();
                }

                // anim is fetched in Start; GetComponentInChildren returns null when there is no
                // child Animator.
                anim.SetTrigger("Shoot");
                if (SomeoneShot != null && _tempProjectileObject != null)
                {
                    SomeoneShot(_tempProjectileObject);
                }
            }
            yield return new WaitForSeconds(shootDelay);
        }
    }

    void EnemyDead(Enemy enemy)
    {
        EnemyDisabled(enemy);
    }
    void EnemyReachedGoal(Enemy enemy)
    {
        EnemyDisabled(enemy);
    }
    /// <summary>
    /// Shared by the per-enemy and static events. The Contains check makes a repeated call, or a
    /// call for an enemy this tower never targeted, do nothing.
    /// </summary>
    void EnemyDisabled(Enemy enemy)
    {
        if (currentTarget == enemy.transform) { currentTarget = null; }
        if (targets.Contains(enemy.transform))
        {
            RemoveTarget(enemy.transform);
        }
    }
    void AddTarget(Transform targetTransform)
    {
        Enemy targetEnemy = targetTransform.GetComponent<Enemy>();
        // Per-enemy events subscribed here are removed in RemoveTarget, which every removal path
        // goes through.
        targetEnemy.selfDead += EnemyDead;
        targetEnemy.selfReachedGoal += EnemyReachedGoal;
        targets.Add(targetTransform);
    }
    void RemoveTarget(Transform targetTransform)
    {
        Enemy targetEnemy = targetTransform.GetComponent<Enemy>();
        targetEnemy.selfDead -= EnemyDead;
        targetEnemy.selfReachedGoal -= EnemyReachedGoal;
        targets.Remove(targetTransform);
    }

    public void SetBulletType(Enumerators.ProjectileTypes type)
    {
        bulletType = type;
    }
    public float GetRange()
    {
        return range;
    }
    public void SetRange(float range)
    {
        this.range = range;
    }
    public void SetUpgradeType(Enumerators.UpgradeTypes type)
    {
        upgradeType = type;
    }
    public float GetSplashDamage()
    {
        return splashDamage;
    }
    public void SetSplashDamage(float damage)
    {
        splashDamage = damage;
    }
    public void SetSplashRadius(float radius)
    {
        splashRadius = radius;
    }
    public float GetSplashRadius() {
        return splashRadius;
    }
    public void SetDamage(float damage)
    {
        bulletDamage = damage;
    }
    public float GetDamage()
    {
        return bulletDamage;
    }
    public void SetSpeed(float spd)
    {
        bulletSpeed = spd;
    }
    public float GetSpeed()
    {
        return bulletSpeed;
    }
    /// <summary>
    /// Only MAGE and WARRIOR towers take these values; other types keep their current stats. Speed,
    /// damage and splash values are multiplied by the modifier (1.5 turns damage 10 into 15), while
    /// the delay, bullet type and height are copied unscaled.
    /// </summary>
    public void SetProporties(ShooterProperties props)
    {
        if (GetComponent<Tower>().type == Enumerators.TowerTypes.MAGE || GetComponent<Tower>().type == Enumerators.TowerTypes.WARRIOR)
        {
            TowerPropertyManager propertyManager = GameObject.FindGameObjectWithTag("TowerPropertyManager").GetComponent<TowerPropertyManager>();
            float modifier;
            if (fourPlus) { modifier = propertyManager.GetStatsModifier(); }
            else { modifier = 1f; }
            bulletType = props.bulletType;
            shootDelay = props.shootDelay;
            bulletSpeed = props.bulletSpeed * modifier;
            bulletDamage = props.bulletDamage * modifier;
            splashRadius = props.splashRadius * modifier;
            splashDamage = props.splashDamage * modifier;
            shootFromHeight = props.ShootHeight;
        }
    }
    /// <summary>
    /// Only stores the flag and rescales the collider; stats change on the next SetProporties call.
    /// </summary>
    public void SetFourPlusBoolean(bool setTo)
    {
        fourPlus = setTo;
        gameObject.GetComponent<SphereCollider>().radius = originalRadius * gameObject.GetComponent<Tower>().GetRange();
    }
}
