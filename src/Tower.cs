/*
 * Holds a tower's shared data (name, description, cost and range), loaded from the
 * TowerPropertyManager on every enable, and plays its build animation. A non-sketch tower runs
 * BuildTower from Start and from each later enable. BuildTower disables the collider, waits, then
 * re-enables it and disables this component. While time is paused, Update drives the build from
 * the animator's StartStop parameter instead. SetProperties also pushes stats into a Shooter
 * component on non-status towers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tower : MonoBehaviour
{

    public int cost = 2;

    string towerName = "Tower";
    [SerializeField]
    Tower nextLevel;

    string description;
    float range;

    [SerializeField]
    private float animationSpeed = 0.2f;
    [SerializeField]
    private AudioClip buildClip;
    [SerializeField]
    private AudioClip idleClip;
    [SerializeField]
    private float buildVolume = 0.5f;
    [SerializeField]
    private float idleVolume = 0.5f;
    [SerializeField]
    private float fadeOutDelay = 0.5f;

    Animator anim;
    Collider col;
    bool isBuilding;
    float nextFireTime;

    List<Transform> targets = new List<Transform>();
    Transform currentTarget;
    int targetCount;

    TowerRadius towerRadius;

    [SerializeField]
    private bool isSketch;

    public static bool isSet = false;

    public Enumerators.TowerTypes type;

    [SerializeField]
    Enumerators.UpgradeLevels level;
    public Enumerators.UpgradeLevels GetTowerLevel()
    {
        return level;
    }
    public Enumerators.TowerTypes GetTowerType()
    {
        return type;
    }

    public void SetRange(float range)
    {
        this.range = range;
    }
    /// <summary>
    /// The first OnEnable runs before Start, when anim is still unset; this flag leaves that first
    /// build to Start.
    /// </summary>
    private bool init;
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        col = GetComponent<Collider>();

        if (!isSketch)
        {
            if (anim == null)
            {
                Debug.LogError("No animator!");
            }
            else if (Time.timeScale != 0)
            {
                // anim.speed serves as both the animator speed and the wait in seconds: speed 1
                // waits 1 second.
                StartCoroutine("BuildTower", anim.speed);
            }

        }

        init = true;
    }

    private void OnEnable()
    {
        if (!isSketch && init)
        {
            if (anim == null)
            {
                Debug.LogError("No animator!");
            }
            else if (Time.timeScale != 0)
            {
                StartCoroutine("BuildTower", anim.speed);
            }
        }

        SetProperties(false);
    }

    void Update()
    {

        if (!isSketch)
        {
            if (Time.timeScale == 0 && anim != null)
            {
                // isBuilding makes this setup run once: when StartStop reaches 1, the collider is
                // disabled and the animator is slowed to animationSpeed.
                if (!isBuilding)
                {
                    if (anim.GetFloat("StartStop") >= 1)
                    {
                        if (col != null)
                        {
                            col.enabled = false;
                        }

                        anim.speed = animationSpeed;
                        isBuilding = true;
                    }
                }
                // Checked on every paused frame; BuildingDone disables this component, which stops
                // Update.
                if (anim.GetFloat("StartStop") <= 0)
                {
                    BuildingDone();
                }
            }
        }
    }

    public bool GetIsSketched()
    {
        return isSketch;
    }

    IEnumerator BuildTower(float buildTime)
    {
        if (col != null)
        {
            col.enabled = false;
        }
        anim.speed = buildTime;
        yield return new WaitForSeconds(buildTime);
        BuildingDone();
    }

    void BuildingDone()
    {
        if (col != null)
        {
            col.enabled = true;
        }
        anim.speed = 1f;
        // OnEnable runs again when this component is re-enabled, restarting the build and
        // reloading properties.
        this.enabled = false;
    }
    public Tower GetNextLevel()
    {
        return nextLevel;
    }
    public float GetAnimationSpeed()
    {
        return animationSpeed;
    }

    public int GetCost()
    {
        return cost;
    }
    public void SetCost(int cost)
    {
        this.cost = cost;
    }
    public string GetTowerName()
    {
        return towerName;
    }
    public string GetDescription()
    {
        return description;
    }
    public void SetTowerName(string towerName)
    {
        this.towerName = towerName;
    }

    public void SetDescription(string description)
    {
        this.description = description;
    }
    public float GetRange()
    {
        return range;
    }

    /// <summary>
    /// Index 0 holds the build clip and index 1 the idle clip; GetAudioVolumes uses the same order.
    /// </summary>
    public AudioClip[] GetAudioClips()
    {
        AudioClip[] clips = new AudioClip[2];
        clips[0] = buildClip;
        clips[1] = idleClip;
        return clips;
    }

    public float[] GetAudioVolumes()
    {
        float[] volume = new float[2];
        volume[0] = buildVolume;
        volume[1] = idleVolume;
        return volume;
    }

    public float GetFadeOutDelay()
    {
        return fadeOutDelay;
    }

    public void SetProperties(bool fourPlus)
    {
        Debug.Log("Properties set!");
        TowerPropertyManager propertyManager = GameObject.FindGameObjectWithTag("TowerPropertyManager").GetComponent<TowerPropertyManager>();
        SharedProperties props = propertyManager.GetSharedProperties(this.gameObject, true);

        towerName = props.towerName;
        description = props.description;
        cost = props.cost;
        range = props.range;

        if(towerRadius != null)
        {
            towerRadius.gameObject.SetActive(true);
        }

        // The cast expects ShooterProperties for non-status towers; Shooter.SetProporties then
        // applies them only for MAGE and WARRIOR.
        if (type != Enumerators.TowerTypes.STATUS && GetComponent<Shooter>() != null)
        {
            GetComponent<Shooter>().SetProporties((ShooterProperties)props);
        }
    }

    public void InitTowerRadius(TowerRadius towerRadius)
    {
        this.towerRadius = towerRadius;
    }
    public TowerRadius GetTowerRadius()
    {
        return towerRadius;
    }
}
