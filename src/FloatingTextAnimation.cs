/*
 * Moves the object up its own y axis at speed units per second.
 */
using UnityEngine;

public class FloatingTextAnimation : MonoBehaviour
{
    [SerializeField]
    private float speed;

    void Update ()
    {
		float distance = Time.deltaTime * speed;
		transform.Translate(0, distance, 0);
	}
}
