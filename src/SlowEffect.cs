/*
 * Holds a slow amount, a gold modifier and an ID as a value-type struct.
 */
using UnityEngine;

public struct SlowEffect {
	public float goldModifier;
	public float effect;
	public int ID;
	
	public SlowEffect(float effect, float goldModifier, int ID) {
		this.effect = effect;
		this.ID = ID;
		this.goldModifier = goldModifier;
	}
}
