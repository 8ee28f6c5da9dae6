using System;
using UnityEngine;

public class MenuGUI : MonoBehaviour
{
	public const float FAST_FORWARD_SPEED = 3f;
	public const float NORMAL_SPEED = 1f;

	private MenuManager pause; // Pause class
	private bool pausePressed; // If the game is pause or not
	private bool fastForwardPressed; // if the game in fastforward or not
	private MetaCurrencyManager metaCurrency; // Metacurrency class
	private Shop shopManager; // Shop where you buy items and towers
	private ScoreManager scoreManager; // keep track of score
	private GameObject menuPopUp; // PopUp Menu

	[SerializeField] private GameObject GUICamera; // Object prefab of the GUICamera
	[SerializeField] private GameObject mageSelect, stasisSelect, warriorSelect, demolishSelect, itemSelect;

	private bool isKeyDown; // For Android back button

	void Start ()
	{
		GUICamera = (GameObject)Instantiate(GUICamera); // Get GUICamera prefab
		menuPopUp = GUICamera.GetComponent<MenuPopUpLink>().GetMenuPopUp(); // Get the object link with the popup menu

		pausePressed = false;
		fastForwardPressed = false;

		shopManager = GameObject.FindGameObjectWithTag("ShopManager").GetComponent<Shop>();
		metaCurrency = GameObject.FindGameObjectWithTag("MetaCurrencyManager").GetComponent<MetaCurrencyManager>();
		pause = GetComponent<MenuManager>();
		scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		
		if(pause == null)
		{
			Debug.LogError("No pause manager found");
		}

		pause.onPause += onPause;
		pause.onResume += onResume;

		GUIButton.OnClick += OnClick; // OnClick function when buttons are pressed
		TouchItems.OnItemButtonClick += OnItemButtonClick; // For Item buttons

		menuPopUp.SetActive(false);
	}

	private void onPause()
	{
		// GA --> When pause button is pressed 
		if(GA_Enable.GAEnable)
			GA.API.Design.NewEvent("Pause Triggered on " + scoreManager.currentLevel);
		
		Debug.Log("Activated event for onPause");
	}

	private void onResume()
	{
		// GA --> When resume button is pressed
		if(GA_Enable.GAEnable)
			GA.API.Design.NewEvent("Resume Triggered on " + scoreManager.currentLevel);
		
		Debug.Log("Activated event for onResume");
	}

	// Item Button GUI
	private void OnItemButtonClick(Enumerators.ItemTypes itemType)
	{
		// GA --> When item button is pressed
		if(GA_Enable.GAEnable)
			GA.API.Design.NewEvent("Abilities Triggered on " + scoreManager.currentLevel);

		// Select object on Bomb
		if(itemType == Enumerators.ItemTypes.BOMB && metaCurrency.CheckCurrency(shopManager.GetItemPrice("Bomb")))
			SelectionManager.selectElement( new SelectedObject( Enumerators.ItemTypes.BOMB ));
		
		// Select object on Freeze
		if(itemType == Enumerators.ItemTypes.FREEZE && metaCurrency.CheckCurrency(shopManager.GetItemPrice("Freeze")))
		{
			metaCurrency.AddCurrency(-shopManager.GetItemPrice("Freeze"));
			SelectionManager.selectElement( new SelectedObject( Enumerators.ItemTypes.FREEZE ));
		}

		// Select object on Crystal
		if(itemType == Enumerators.ItemTypes.CRYSTAL && metaCurrency.CheckCurrency(shopManager.GetItemPrice("Crystal")))
			SelectionManager.selectElement( new SelectedObject( Enumerators.ItemTypes.CRYSTAL ));
	}

	// OnClick function for GUI
	void OnClick(string buttonName)
	{
		// Button called "PLAY"
		if(buttonName == "Play")
		{
			// Check if the game is paused
			if(pausePressed)
			{
				// Check if game in fastforward or not
				if(fastForwardPressed)
				{
					pause.resumeWithSpeed(FAST_FORWARD_SPEED);
					pause.resumeAfterPause();

					pausePressed = false;
				}
				else
				{
					pause.resumeWithSpeed(NORMAL_SPEED);
					pause.resumeAfterPause();
					
					pausePressed = false;
				}
			}
		}

		// Button called "PAUSE"
		else if(buttonName == "Pause")
		{
			// Fast Forward is on
			if(fastForwardPressed)
			{
				// If pausepressed is on, we will resume with speed with 3x the speed. This is because we are required to pause first, before using fastforward
				if(pausePressed)
				{
					pause.resumeWithSpeed(FAST_FORWARD_SPEED);
					pause.resumeAfterPause();
					
					pausePressed = false;
				}
				// Pause the game
				else
				{
					pause.pressedPause();
					pausePressed = true;
				}
			}
			// Fast forward is off
			else
			{
				// If pausepressed is on, we will resume with speed with x1 the speed. This is because we are required to pause first, before using fastforward
				if(pausePressed)
				{
					pause.resumeWithSpeed(NORMAL_SPEED);
					pause.resumeAfterPause();
					
					pausePressed = false;
				}
				else
				{
					pause.pressedPause();
					pausePressed = true;
				}
			}

		}

		// Button called "OPTIONS"
		else if(buttonName == "Options")
		{
			// GA --> When options button is pressed
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("Options Triggered on " + scoreManager.currentLevel);
			
			// PopUpMenu active will be on this button. Pressing again will turn off
			menuPopUp.SetActive(!menuPopUp.activeSelf);

			ModalMenu mModalMenu = menuPopUp.GetComponent<ModalMenu>();

			// Check if the game has paused
			mModalMenu.setPaused(pausePressed);

			// If fastforward
			mModalMenu.setFastForward(fastForwardPressed);

			// Pause the game while the popup is open; closing it resumes as the popup's Back button does
			Time.timeScale = menuPopUp.activeSelf || pausePressed ? 0f : (fastForwardPressed ? FAST_FORWARD_SPEED : NORMAL_SPEED);
		}

		// Button called "FAST FORWARD"
		else if(buttonName == "FastForward")
		{
			// GA --> When fast forward button is pressed
			if(GA_Enable.GAEnable)
				GA.API.Design.NewEvent("Forward Triggered on " + scoreManager.currentLevel);
			
			// Toggle on fast forward
			fastForwardPressed = !fastForwardPressed;
			
			// If game is running
			if(!pausePressed)
			{
				// If fast forward is on - the game will have 3x movement
				if(fastForwardPressed)
				{
					pause.resumeWithSpeed(FAST_FORWARD_SPEED);
					Time.timeScale = FAST_FORWARD_SPEED;
				}
				// If fast forward is off - the game will be at 1x movement
				else
				{
					pause.resumeWithSpeed(NORMAL_SPEED);
					Time.timeScale = NORMAL_SPEED;
				}
			}
			else // If game is pause
			{
				// Keep the chosen speed for when the game resumes
				if(fastForwardPressed)
				{
					pause.resumeWithSpeed(FAST_FORWARD_SPEED);
				}
				else
				{
					pause.resumeWithSpeed(NORMAL_SPEED);
				}
			}
		}

		// Button called "MUTE"
		else if(buttonName == "Mute")
		{
			// Toggle mute/unmute audio
			GameObject.FindGameObjectWithTag("GeneralAudioManager").GetComponent<AudioManager>().ToggleMuted();
		}
	}

	// Update the menu when the back button of Android device is pressed
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !isKeyDown)
		{
			isKeyDown = true;
			// If the popUp menu is off - turn on, else turn off
			menuPopUp.SetActive(!menuPopUp.activeSelf);
			menuPopUp.GetComponent<ModalMenu>().setPaused(pausePressed);
			menuPopUp.GetComponent<ModalMenu>().setFastForward(fastForwardPressed);
			// Pause game while open, else resume as the popup's Back button does
			Time.timeScale = menuPopUp.activeSelf || pausePressed ? 0f : (fastForwardPressed ? FAST_FORWARD_SPEED : NORMAL_SPEED);
		}

		if(Input.GetKeyUp(KeyCode.Escape))
			isKeyDown = false;
	}

	public void ResetEvents()
	{
		GUIButton.OnClick -= OnClick;
		TouchItems.OnItemButtonClick -= OnItemButtonClick;
	}

	void OnDisable()
	{
		ResetEvents();
	}
}
