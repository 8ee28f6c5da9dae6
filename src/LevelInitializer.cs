/*
 * Bootstraps a level by instantiating each manager prefab assigned in the inspector, wiring the
 * few that need references to each other, and then destroying itself. The menu manager instance is
 * handed to path finding and background audio so they can subscribe to pause and resume. The
 * general audio manager is parented under background audio.
 */
using UnityEngine;

public class LevelInitializer : MonoBehaviour
{
	[SerializeField]
	EnemyManager enemyManager;
	[SerializeField]
	Grid grid;
	[SerializeField]
	MenuManager menuManager;
	[SerializeField]
	ProjectileManager projectileManager;
	[SerializeField]
	ScoreManager scoreManager;
	[SerializeField]
	SelectionManager selectionManager;
	[SerializeField]
	WaveManager waveManager;
	[SerializeField]
	PathFindingManager pathFindingManager;
	[SerializeField]
	BackgroundAudio audioManager;
	[SerializeField]
	AudioManager generalAudioManager;
	[SerializeField]
	EnemyPropertyManager enemyPropertyManager;
	[SerializeField]
	VillagerManager villagerManager;
	[SerializeField]
	TutorialManager tutorialManager;
		
	void Awake ()
	{
		var instantiatedpathFindingManager = (GameObject) Instantiate(pathFindingManager.gameObject);
		Instantiate(enemyManager.gameObject);
		Instantiate(selectionManager.gameObject);
		Instantiate(projectileManager.gameObject);
		Instantiate(grid.gameObject);
		var instantiatedMenuManager = (GameObject) Instantiate(menuManager.gameObject);
		Instantiate(scoreManager.gameObject);
		Instantiate(waveManager.gameObject);
		// SetMenuManager runs here, before the new PathFindingManager's Start, so its pause
		// subscription is in place before its first Update.
		instantiatedpathFindingManager.GetComponent<PathFindingManager>().SetMenuManager(instantiatedMenuManager.GetComponent<MenuManager>());
		var instantiatedAudioManager = (GameObject) Instantiate(audioManager.gameObject);
		instantiatedAudioManager.GetComponent<BackgroundAudio>().SetMenuManager(instantiatedMenuManager.GetComponent<MenuManager>());
		var instantiatedGeneralAudioManager = (GameObject) Instantiate(generalAudioManager.gameObject);
		instantiatedGeneralAudioManager.transform.parent = instantiatedAudioManager.transform;
		Instantiate(enemyPropertyManager.gameObject);
		Instantiate(villagerManager.gameObject);
		// The tutorial manager is created only in the scene named Tutorial.
		if((Application.loadedLevelName == "Tutorial")) {
			Instantiate(tutorialManager.gameObject);
		}
		Destroy(gameObject);
	}

}
