using UnityEngine;

// The NewEnemyButton class is used in tutorial level 1.
// It keeps track of the current enemyType a player has left the play area to explore.
// Class is only used in the above mentioned scene.

public class NewEnemyButton : TutorialButton {

	Enumerators.EnemyTypes newEnemyType;

	// Getter
	public Enumerators.EnemyTypes GetNewEnemyType() { return newEnemyType; }
	
	// Setter
	public void SetNewEnemyType(Enumerators.EnemyTypes newEnemyType) { this.newEnemyType = newEnemyType; }
}
