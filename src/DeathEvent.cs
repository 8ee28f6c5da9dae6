/*
 * Listens for enemy deaths through the static Enemy.onEnemyDead event and handles each one twice.
 * It passes the current level and the death position to GA.API.Design.NewEvent, but only when
 * GA_Enable.GAEnable is set. It also spawns a death-effect prefab where the enemy stood. The
 * handlers are attached only while the component is enabled. The score manager is looked up once
 * in Start and read on every death for the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeathEvent : MonoBehaviour {

    private static DeathEvent _instance;
    public GameObject centDestroy;
    public GameObject crabDestroy;
    public GameObject dogDestroy;
    public GameObject hornDestroy;
    public GameObject legDestroy;
    public GameObject monthDestroy;
    public GameObject rhinoDestroy;

    private Object clone;
    static Dictionary<string,int> fo;
    private ScoreManager scoreManager;
    // Use this for initialization
    void Start()
    {
        // Needs an object tagged ScoreManager in the scene: if none exists, FindGameObjectWithTag
        // returns null and this line throws, leaving scoreManager unset for later deaths.
        scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
        
    }
    void OnEnable()
    {
        Enemy.onEnemyDead += SendDeathEvent;
        Enemy.onEnemyDead += KillEffect;
    }
    void OnDisable()
    {
        // Removing the same two handlers keeps the static event from calling into a disabled or
        // destroyed component.
        Enemy.onEnemyDead -= SendDeathEvent;
        Enemy.onEnemyDead -= KillEffect;
    }
    void SendDeathEvent(Enemy enemy)
    {
        if (GA_Enable.GAEnable)
        {
            GA.API.Design.NewEvent("Death Event on: " + scoreManager.currentLevel, enemy.transform.position);
        }
    }
    void KillEffect(Enemy enemy)
    {
        // The effect is picked by the exact instance name, which Unity forms as the prefab name
        // plus "(Clone)". An enemy with any other name matches no case and gets no effect. Several
        // names share one prefab: Boss, Sprinter-Tank and Fast Tank all spawn centDestroy.
        switch (enemy.gameObject.name)
        {
            case "Boss(Clone)":
                Instantiate(centDestroy, enemy.transform.position, enemy.transform.rotation);
                break;
            case "Sprinter-Tank(Clone)":
                Instantiate(centDestroy, enemy.transform.position, enemy.transform.rotation);
                break;
            case "Fast Tank(Clone)":
                Instantiate(centDestroy, enemy.transform.position, enemy.transform.rotation);
                break;

            case "Sprinter(Clone)":
                Instantiate(crabDestroy, enemy.transform.position, enemy.transform.rotation);
                break;
            case "Fighter-Sprinter(Clone)":    
                Instantiate(dogDestroy, enemy.transform.position, enemy.transform.rotation);
                break;
            case "StrongSprinter(Clone)":    
                Instantiate(dogDestroy, enemy.transform.position, enemy.transform.rotation);
                break;

            case "Fighter-Tank(Clone)":
                Instantiate(hornDestroy, enemy.transform.position, enemy.transform.rotation);
                break;
            case "StrongFighter(Clone)":
                Instantiate(hornDestroy, enemy.transform.position, enemy.transform.rotation);
                break;

            case "Fighter(Clone)":
                Instantiate(legDestroy, enemy.transform.position, enemy.transform.rotation);
                break;

            case "Flier(Clone)":
                // The Flier effect keeps the enemy's x and z but is pinned to height 1.07 instead
                // of the enemy's own y.
                Instantiate(monthDestroy, new Vector3(enemy.transform.position.x, 1.07f, enemy.transform.position.z), enemy.transform.rotation);
                break;

            case "Tank(Clone)":
                Instantiate(rhinoDestroy, enemy.transform.position, enemy.transform.rotation);
                break;
        }
    }
}
