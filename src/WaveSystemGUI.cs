/*
 * Drives the wave interface from static wave events: an alert texture for waves flagged as
 * important, a skip button with a countdown that pays gold for the time skipped, and a progress
 * marker moved along a background bar at each wave start. Start subscribes the handlers, builds
 * the hidden skip button and tries to find the tagged wave graphic; removeEvents unsubscribes them
 * all when the level completes, resets or returns to the map.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveSystemGUI : MonoBehaviour
{
	public GUITexture alertWavePrefab;
	public GameObject specialWaveIconPrefab;
	public float showingTime;

	[SerializeField] private GameObject spawnNextWavePrefab;
	[SerializeField] private GameObject floatingTextPrefab;

	private GameObject floatingText;
	
	// Gold amount per second
	[SerializeField] private int goldAmountPerSecond;


	private UnityEngine.Object _shownTexture;
	private WaveManager waveManager;
	private Clickable spawnNextWave;
	private Countdown spawnCountdown;
	private LevelScore levelScore;
	private GameObject waveGUI;
	private GameObject waveOMeter;
	private GameObject background;
	private float maxPosition;
	private Vector3 initialOMeterPosition;
	private int waveNumber;
	
	void Start ()
	{
		levelScore = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>().GetLevelScore();
		waveManager = GetComponent<WaveManager>();
		Wave.onWaveStart += showAlert;
		Wave.onWaveStart += HideSpawnNextWave;
		Wave.onWaveStart += updateWaveGUI;
		Wave.onShowSkipButton += ShowSpawnNextWave;
		WaveManager.onLevelCompleted += removeEvents;
		ScoreManager.onResetLevel += removeEvents;
		ScoreManager.onReturnToMap += removeEvents;
		CreateNextWaveButton();
		waveGUI = null;
		waveOMeter = null;
		background = null;
		checkWaveGUIInitialized();
	}

	void CreateNextWaveButton()
	{
		GameObject sNextWave = (GameObject)Instantiate(spawnNextWavePrefab);
		sNextWave.SetActive(false);
		spawnNextWave = sNextWave.GetComponent<Clickable>();
		spawnNextWave.OnClick += SpawnNextWave;
		// The countdown must sit on a child named TimeLeft of the button prefab.
		spawnCountdown = sNextWave.transform.FindChild("TimeLeft").GetComponent<Countdown>();
		
		if(!spawnCountdown)
		{
			Debug.Log("TimeLeft object in SpawnNextWave is missing Countdown.cs");
		}
	}

	void showAlert(Wave wave)
	{
		if(wave.notifyImportantWave)
		{
			_shownTexture = Instantiate(alertWavePrefab);
			StartCoroutine(removeShownTexture(showingTime));
		}
	}

	void ShowSpawnNextWave(Wave wave)
	{
		// No skip button is offered on the last wave.
		if(wave.getIsLastWave())
		{
			return;
		}
		// A destroyed button tests false under Unity's object check, so a fresh one is built and
		// subscribed.
		if(!spawnNextWave)
		{
			CreateNextWaveButton();
		}

		spawnNextWave.gameObject.SetActive(true);
		// timeBeforeEndWaveNextBtn is passed as seconds; Countdown splits it into minutes and
		// seconds.
		spawnCountdown.assignTime(wave.timeBeforeEndWaveNextBtn);
	}

	void HideSpawnNextWave(Wave wave)
	{
		if(spawnNextWave)
		{
			spawnNextWave.gameObject.SetActive(false);
		}
	}

	void SpawnNextWave()
	{
		float timeToNextTime = waveManager.GetTimeToNextWave();
		// The reward is the per-second rate times the time left, truncated: 2 gold per second with
		// 4.7 seconds left gives 9, and with 0.3 seconds left it gives 0, which is raised to 1.
		int amoutOfGold2Add = (int)(goldAmountPerSecond * timeToNextTime);
		
		if(amoutOfGold2Add == 0)
		{
			amoutOfGold2Add = 1;
		}
		
		levelScore.AddGold(amoutOfGold2Add);
		StartCoroutine(ShowFloatingText(amoutOfGold2Add));
		spawnNextWave.gameObject.SetActive(false);
		WaveManager.skipToNextWave();
	}

	IEnumerator ShowFloatingText(int gold2add)
	{
		if(floatingText == null)
		{
			// One floating text object is created on first use and then reused, shown at the
			// button for one second.
			floatingText = Instantiate(floatingTextPrefab) as GameObject;
		}
		
		floatingText.transform.position = spawnNextWave.transform.position;
		floatingText.GetComponent<TextMesh>().text = "+" + gold2add;
		floatingText.SetActive(true);
		yield return new WaitForSeconds(1f);
		floatingText.SetActive(false);
	}

	IEnumerator removeShownTexture(float time)
	{
		// Copying the field before waiting keeps this coroutine on its own alert even if a later
		// alert overwrites the field.
		UnityEngine.Object shownTexture = _shownTexture;
		yield return new WaitForSeconds(time);
		Destroy(shownTexture);
	}

	// Update the wave GUI, increase the wave number
	void updateWaveGUI(Wave wave)
	{
		waveNumber++;
		
		if(checkWaveGUIInitialized())
		{
			Vector3 ometerPosition = waveOMeter.transform.localPosition;
			// The marker moves by the started fraction of the sequence times the bar width: with
			// 10 waves and a bar 4 units wide, the 5th wave start puts it 2 units right of its
			// starting x.
			ometerPosition.x = initialOMeterPosition.x + (((float)waveNumber/(float)waveManager.getWaveSequence().Count)*background.renderer.bounds.size.x);
			waveOMeter.transform.localPosition = ometerPosition;
		}
		else
		{
			Debug.Log("Error: WaveSystemGUI graphic not found in the scene");
		}
	}

	// Check if the Wave GUI is initialize
	bool checkWaveGUIInitialized()
	{
		// The lookup and icon creation run only until the tagged object is found; after that the
		// cached reference returns true at once.
		if(!waveGUI)
		{
			waveGUI = GameObject.FindGameObjectWithTag("WaveGUIObject");
			if(waveGUI)
			{
				waveOMeter = waveGUI.transform.FindChild("WaveOMeter").gameObject;
				background = waveGUI.transform.FindChild("Background").gameObject;
				initialOMeterPosition = background.transform.localPosition;
				// The marker starts one bar width left of the background's position and slightly
				// in front of it on z.
				initialOMeterPosition.x -= background.renderer.bounds.size.x;
				initialOMeterPosition.z -= 0.1f;
				List<Wave> sequence = waveManager.getWaveSequence();
				for(int i = 0; i < sequence.Count; i++)
				{
					if(sequence[i].notifyImportantWave)
					{
						GameObject newIcon = (GameObject)Instantiate(specialWaveIconPrefab);
						newIcon.transform.parent = waveGUI.transform;
						Vector3 iconPosition = background.transform.localPosition;
						iconPosition.y += 0.1f;
						iconPosition.z -= 0.3f;
						// Icons spread over half the bar width: wave index 4 of 10 with a 4-unit
						// bar sits 0.77 right of the background's x.
						iconPosition.x += (((float)i/(float)waveManager.getWaveSequence().Count)*(background.renderer.bounds.size.x/2)) - 0.03f;
						newIcon.transform.localPosition = iconPosition;
					}
				}
			}
			else
			{
				return false;
			}
		}
		
		return true;
	}

	// Remove event if level has changed
	void removeEvents()
	{
		Wave.onWaveStart -= showAlert;
		Wave.onShowSkipButton -= ShowSpawnNextWave;
		WaveManager.onLevelCompleted -= removeEvents;
		
		Wave.onWaveStart -= HideSpawnNextWave;
		Wave.onWaveStart -= updateWaveGUI;
		
		ScoreManager.onResetLevel -= removeEvents;
		ScoreManager.onReturnToMap -= removeEvents;
	}
}
