/*
 * Applies a status effect, made of a slow-down factor and a gold modifier, to each enemy entering
 * its trigger collider. The effect is tagged with a per-instance ID so it can be removed on exit
 * or when the tower is disabled. SetProperties loads these values from the TowerPropertyManager on
 * every enable and scales them when fourPlus is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusTower : MonoBehaviour
{
    [SerializeField] Enumerators.UpgradeTypes upgradeType;

    List<Upgrade> upgrades;

    /// <summary>
    /// Static counter shared by all instances. Start increments it and copies the result, so the
    /// first tower gets 1; the shown code never resets it.
    /// </summary>
    public static int ID = 0;
    private int myID;
    private bool fourPlus;
    private float range;
    private float originalRadius;
    private bool init;

    HashSet<Enemy> enemiesInRange = new HashSet<Enemy>();
    float slowDown = 0.3f;
    float goldModifier = 1f;

    List<Enumerators.UpgradeTypes> upgradeTypes = new List<Enumerators.UpgradeTypes>();

    // Use this for initialization
    void Start()
    {
        myID = ID += 1;
        // Multiplies the radius captured by the earlier OnEnable. Later enables only recompute the
        // range field, and SetFourPlusBoolean resets the radius from originalRadius.
        gameObject.GetComponent<SphereCollider>().radius *= gameObject.GetComponent<Tower>().GetRange();
    }
    private void OnEnable()
    {
        if (!init)
        {
            originalRadius = gameObject.GetComponent<SphereCollider>().radius;
            init = true;
        }
        SetProperties();
        // Overwrites the range that SetProperties just computed.
        range = originalRadius * gameObject.GetComponent<Tower>().GetRange();
    }

    public float GetRange()
    {
        return range;
    }
    public void SetRange(float range)
    {
        this.range = range;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            Enemy enemyComponent = other.gameObject.GetComponent<Enemy>();
            // The ID ties this effect to this tower, so RemoveStatusEffect removes only this
            // tower's entry.
            enemyComponent.AddStatusEffect(slowDown, goldModifier, myID);
            enemiesInRange.Add(enemyComponent);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Enemy")
        {
            Enemy enemyComponent = other.gameObject.GetComponent<Enemy>();
            enemyComponent.RemoveStatusEffect(myID);
            enemiesInRange.Remove(enemyComponent);
        }
    }

    public void SetSlowDown(float slowDown)
    {
        this.slowDown = slowDown;
    }

    public float GetSlowdown()
    {
        return slowDown;
    }

    public void SetGoldBonus(float goldBonus)
    {
        goldModifier = goldBonus;
    }

    public float GetGoldBonus()
    {
        return goldModifier;
    }

    private void OnDisable()
    {
        // Removes the effect from every enemy still tracked, so none keeps it after the tower is
        // disabled.
        foreach (Enemy e in enemiesInRange)
        {
            e.RemoveStatusEffect(myID);
        }
        enemiesInRange.Clear();
        fourPlus = false;
    }

    public void SetProperties()
    {
        if (gameObject.GetComponent<Tower>().type == Enumerators.TowerTypes.STATUS)
        {
            TowerPropertyManager propertyManager = GameObject.FindGameObjectWithTag("TowerPropertyManager").GetComponent<TowerPropertyManager>();
            // The cast expects the manager to return StatusProperties for STATUS towers.
            StatusProperties props = (StatusProperties)propertyManager.GetSharedProperties(this.gameObject, true);
            float modifier;
            if (fourPlus) { modifier = propertyManager.GetStatsModifier(); }
            else { modifier = 1f; }
            // Slow-down is divided and gold is multiplied: with modifier 2, a slow-down of 0.3
            // becomes 0.15 and a gold modifier of 1 becomes 2.
            slowDown = props.slowDown / modifier;
            goldModifier = props.goldModifier * modifier;
            range = props.range * modifier;
        }
    }
    public void SetFourPlusBoolean(bool setTo)
    {
        fourPlus = setTo;
        gameObject.GetComponent<SphereCollider>().radius = originalRadius * gameObject.GetComponent<Tower>().GetRange();
    }

    public void SetUpgradeType(Enumerators.UpgradeTypes type)
    {
        upgradeType = type;
    }

}
