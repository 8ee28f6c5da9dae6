/*
 * A component whose Update does nothing, so attaching it adds no behaviour.
 */
using UnityEngine;

/// <summary>
/// GUI hud sizing
/// </summary>
public class GUIHudSizing : MonoBehaviour
{
	void Update()
	{
	}
}
