using UnityEngine;

public class Tank : Enemy
{
    // Use this for initialization
    private void Start()
    {
        type = Enumerators.EnemyTypes.TANK;
    }
}
