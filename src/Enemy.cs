/*
 * Holds one enemy's combat state. Awake loads the base stats for its type from the object tagged
 * EnemyPropertyManager, initEnemy records them once and scales HP by level, and TakeDamage or
 * TakePiercingDamage lower HP, update the EnemyHealthBar and fire death events when HP reaches
 * zero. Slow effects are kept in a list. The strongest slow and the highest gold modifier in that
 * list set movement speed, animator speed and bounty, passing speed through the attached
 * EnemyMovementBase. Death and goal events are raised twice: once through static events for every
 * listener and once through per-instance events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
    // needed for the selfListener's
    public delegate void enemyEventHandler(Enemy enemy);

    [HideInInspector]
    public delegate void popUpFloatingTextDelegate(Vector3 position, int bounty);

    //currently gives the coordinates for enemy death
    public static event popUpFloatingTextDelegate popUpFloatingText;
    public static event enemyEventHandler onEnemyDead;

    public delegate void deadBountyEventHandler(int bounty);

    public static event deadBountyEventHandler onDeadBounty;

    public static event enemyEventHandler onEnemyReachedGoal;

    /// <summary>
    /// Instance events reach only listeners that subscribed to this particular enemy, unlike the
    /// static events above, which fire for every enemy.
    /// </summary>
    public event selfEnemyEventHandler selfDead;
    public event selfEnemyEventHandler selfReachedGoal;

    public delegate void selfEnemyEventHandler(Enemy enemy);

    // use this method to
    // notice every registered listener that the event/action has happen
    public void enemyIsDead(Enemy enemy)
    {
        // The damage methods set isDeadAlready right after calling this, so further hits on an
        // enemy already at zero HP do not publish its death again until initEnemy clears the flag.
        if (isDeadAlready == false)
        {
            // if the event has listeners
            if (onDeadBounty != null)
            {
                // publish bounty
                onDeadBounty(enemy.GetBounty());
                // Floating text sits inside the bounty check, so it is raised only when
                // onDeadBounty has listeners.
                if (popUpFloatingText != null)
                    popUpFloatingText(transform.position, enemy.GetBounty());
            }

            if (onEnemyDead != null)
            {
                // call all registered listeners
                onEnemyDead(enemy);
            }

            // notify only me and who I registered in myself
            if (selfDead != null)
                selfDead(enemy);
        }
    }

    public static void enemyReachedGoal(Enemy enemy)
    {
        if (onEnemyReachedGoal != null)
        {
            // call all registered listeners
            onEnemyReachedGoal(enemy);
        }
    }

    /// <summary>
    /// These are the live stats. Speed and bounty change under status effects, and the _starting
    /// fields below keep the values they return to.
    /// </summary>
    private float HP;
    private float armor;
    private float speed;
    private int bounty;  // Bounty on an enemy
    private bool fly;    // fly type of this enemy
    private float currentGoldModifier;
    private bool isSlowed;
    /// <summary>
    /// Speed multiplier of the strongest active slow: 1 means no slow, and lower values mean slower
    /// movement.
    /// </summary>
    private float currentSlow = 1f;
    /// <summary>
    /// Every active slow is stored here, including several with the same ID. Speed and gold
    /// modifier are recomputed from this list when an effect is removed.
    /// </summary>
    private List<SlowEffect> effects = new List<SlowEffect>();

    [HideInInspector]
    public string waveId;


    private float _startingHP;
    private float _startingArmor;
    private float _startingSpeed;
    private bool _startingFly;
    private int _startingBounty;
    private int _level;

    private EnemyMovementBase movement;
    private bool initialized;

    private EnemyHealthBar _healthBar;

    [SerializeField]
    protected Enumerators.EnemyTypes type;

    private Animator enemyAnimator;

    private Material material;
    private Color origColor;

    private Vector3 originalScale;
    private Transform modelTransform;

    private bool isDeadAlready;

    private void Awake()
    {
        // get reference to model transform, save original scale
        modelTransform = transform.GetComponentInChildren<Animator>().transform;
        originalScale = modelTransform.localScale;


        enemyAnimator = GetComponentInChildren<Animator>();
        if (enemyAnimator == null)
        {
            Debug.LogError("No animator!");
        }

        // Ground movement takes precedence, so the flying component is used only when no
        // EnemyMovement is attached.
        if (movement == null)
        {
            if (GetComponent<EnemyMovement>())
            {
                movement = GetComponent<EnemyMovement>();
            }
            else
            {
                movement = GetComponent<EnemyFlyingMovement>();
            }
        }

        // The loop overwrites material on each pass, so the last renderer not named Shadow
        // supplies the material that flashes and turns blue.
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
		    if (renderer.gameObject.name != "Shadow")
			    material = renderer.material;

	    if (material == null)
		    Debug.LogError("Missing material");

	    origColor = material.color;

        // Loads the type's base stats now so that initEnemy can record them as starting values
        // later.
        SetTypeProperties();
    }

    /// <summary>
    /// Restores speed, bounty, color, animator speed and scale, and drops all slows. HP is left
    /// unchanged, and ResetHP handles it separately.
    /// </summary>
    private void resetAllEffect ()
    {
        currentGoldModifier = 1;
        speed = _startingSpeed;
        bounty = _startingBounty;
        currentSlow = 1f;
        if (movement != null)
            movement.SetMovementSpeed(_startingSpeed);
        material.color = origColor;

        if (enemyAnimator != null)
            enemyAnimator.speed = 1f;

        isSlowed = false;

        modelTransform.localScale = originalScale;
        effects.Clear();
    }

    public void initEnemy(int level)
    {
        // The first call records the stats loaded in Awake. Later calls reuse that record, so
        // level scaling always starts from the base values instead of compounding.
        if (!initialized)
        {
            initialized = true;
            _startingHP = HP;
            _startingArmor = armor;
            _startingSpeed = speed;
            _startingFly = fly;
            _startingBounty = bounty;
            _healthBar = GetComponent<EnemyHealthBar>();
        }

        // Only HP is scaled by level. For example, base HP 10 at level 3 gives 30, and the health
        // bar restarts at that full value.
        HP = levelFormulaApplier(_startingHP, level);
        _healthBar.setInitialLife(HP);
        _level = level;
        isDeadAlready = false;
        isSlowed = false;
    }

    public void TakeDamage(float damage)
    {
        // Half the armor value is taken off as a damage reduction. For example, damage 10 with
        // armor 0.5 removes 10 * (1 - 0.25) = 7.5 HP.
        HP -= damage * (1f - (armor/2.0f));

        // after applying damage, update the life.
        _healthBar.updateLife(HP);

        // Each coroutine puts color and scale back 0.05 seconds later, and every hit starts a new
        // pair.
        StartCoroutine("ColorFlash");
        StartCoroutine("ScaleFlash"); 

        if (HP <= 0)
        {
            // Events fire before effects are reset, so listeners receive the bounty including any
            // raised gold modifier.
            enemyIsDead(this);
            isDeadAlready = true;
            resetAllEffect();
        }
	}

    public void TakePiercingDamage(float damage)
    {
        // Piercing damage skips the armor factor and otherwise follows the same death path as
        // TakeDamage.
        HP -= damage;

        // after applying damage, update the life.
        _healthBar.updateLife(HP);

        StartCoroutine("ColorFlash");
        StartCoroutine("ScaleFlash");

        if (HP <= 0)
        {
            enemyIsDead(this);
            isDeadAlready = true;
            resetAllEffect();
        }
    }

    IEnumerator ColorFlash() {
        material.color = origColor + Color.white;

        yield return new WaitForSeconds(0.05f);

        // Returns to the blue slow tint instead of the original color while a slow is still
        // active.
        if(isSlowed)
            material.color = new Color(0.2f, 0.3f, 0.76f);
        else
            material.color = origColor;
    }

    IEnumerator ScaleFlash()
	{
		modelTransform.localScale = originalScale * 0.95f;

		yield return new WaitForSeconds(0.05f);

		modelTransform.localScale = originalScale;
	}

    /// <summary>
    /// Effects added without an ID share int.MaxValue, which is also RemoveStatusEffect's default,
    /// so one call with no argument removes all of them together.
    /// </summary>
    public void AddStatusEffect(float percentage, float goldModifier = 1.0f, int ID = int.MaxValue)
    {
        isSlowed = true;
        effects.Add(new SlowEffect(percentage,goldModifier,ID));
        // The gold modifier only rises here. For example, base bounty 5 with modifier 1.5 gives
        // CeilToInt(7.5) = 8.
        if (goldModifier > currentGoldModifier)
        {
            currentGoldModifier = goldModifier;
            bounty = Mathf.CeilToInt(_startingBounty * currentGoldModifier);
        }

        // A slow weaker than the current one is still stored in effects but leaves speed
        // unchanged. For example, speed 4 with percentage 0.5 moves at 2.
        if (percentage < currentSlow)
        {
            currentSlow = percentage;
            movement.SetMovementSpeed(speed * currentSlow);

            if (enemyAnimator != null)
                enemyAnimator.speed = currentSlow;
        }


        material.color = new Color(0.2f, 0.3f, 0.76f);
    }

    /// <summary>
    /// Returns the lowest effect value, which is the strongest slow. It reads effects[0], so
    /// callers must first make sure the list is non-empty, as RemoveStatusEffect does.
    /// </summary>
    private float ReturnLargestSlowEffect ()
    {
        float largest = effects[0].effect;
        foreach (SlowEffect f in effects)
            if (f.effect < largest)
                largest = f.effect;
        return largest;
    }

    /// <summary>
    /// Returns the highest gold modifier among active effects and has the same non-empty
    /// requirement.
    /// </summary>
    private float ReturnLargestGoldModifier()
    {
        float largest = effects[0].goldModifier;
        foreach (SlowEffect f in effects)
            if (f.goldModifier > largest)
                largest = f.goldModifier;
        return largest;
    }

    public int GetBounty()
    {
        return bounty;
    }

    public void ReachedGoal()
    {
        // Global listeners are notified before this enemy's own selfReachedGoal subscribers.
        Enemy.enemyReachedGoal(this);

        if (selfReachedGoal != null)
        {
            selfReachedGoal(this);
        }
    }

    public void RemoveStatusEffect(int ID = int.MaxValue)
    {
        // Removes every effect carrying this ID before the remaining effects are re-evaluated.
        effects.RemoveAll(f => f.ID == ID);
        if (effects.Count > 0)
        {
            // Unlike AddStatusEffect, this can lower the gold modifier and weaken the slow,
            // because both are recomputed from whatever effects remain.
            currentGoldModifier = ReturnLargestGoldModifier();
            bounty = Mathf.CeilToInt(_startingBounty * currentGoldModifier);

            float largest = ReturnLargestSlowEffect();
            currentSlow = largest;
            movement.SetMovementSpeed(speed * largest);

            if (enemyAnimator != null)
                enemyAnimator.speed = largest;
        }
        else
        {
            currentGoldModifier = 1;
            speed = _startingSpeed;
            bounty = _startingBounty;
            currentSlow = 1f;
            movement.SetMovementSpeed(_startingSpeed);
            isSlowed = false;
            material.color = origColor;
            if (enemyAnimator != null)
                enemyAnimator.speed = 1f;
        }
    }

    public void ResetHP()
    {
        resetAllEffect();
        // Sets the unscaled starting HP, not the level-scaled value that initEnemy assigns.
        HP = _startingHP;
    }

    // stats must grow every level
    private float levelFormulaApplier(float attribute, int level)
    {
        // formula application
        // level * attribute
        return level * attribute;
    }

    public float getStartingHP()
    {
        return _startingHP;
    }

    public int getLevel()
    {
        return _level;
    }

    public float GetSpeed()
    {
        return speed;
    }

    private void SetTypeProperties()
    {
        // Needs an object tagged EnemyPropertyManager in the scene. The lookup uses the serialized
        // type field as it stands when Awake runs.
        EnemyPropertyManager manager = GameObject.FindGameObjectWithTag("EnemyPropertyManager").GetComponent<EnemyPropertyManager>();
        EnemyTypeProperties typeProperties = manager.GetEnemyTypeProperties(GetEnemyType());

        HP = typeProperties.HP;
        speed = typeProperties.speed;
        armor = typeProperties.armor;
        fly = typeProperties.fly;
        bounty = typeProperties.bounty;
    }

    // getters and setters
    public Enumerators.EnemyTypes GetEnemyType()
    {
        return type;
    }

    public float GetPathDistance()
    {
        return movement.GetPathDistance();
    }

    public void disable()
    {
        resetAllEffect();
        // Moves the enemy to a fixed far-off point and switches off its components. enabled turns
        // the same three components back on but does not move the enemy.
        transform.position = new Vector3(1000f, 1000f, 1000f);
        _healthBar.enabled = false;
        movement.enabled = false;
        enemyAnimator.enabled = false;
    }

    public void enabled()
    {
        movement.enabled = true;
        _healthBar.enabled = true;
        enemyAnimator.enabled = true;
    }
}
