using UnityEngine;


/// <summary>
/// An interface to provide a common set of methods for enemy movement.
/// </summary>
public abstract class EnemyMovementBase : MonoBehaviour {

    /// <summary>
    /// Sets the movement speed.
    /// </summary>
    /// <param name="movementSpeed">Movement speed.</param>
    public abstract void SetMovementSpeed(float movementSpeed);

    /// <summary>
    /// Gets the path distance. This is used to determine which enemy is closest to the goal.
    /// </summary>
    /// <returns>The path distance.</returns>
    public abstract float GetPathDistance();
}
