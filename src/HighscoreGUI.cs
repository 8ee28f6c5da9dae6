/*
 * Opens a window listing every level's highscore when the object's Clickable reports a click. The
 * window closes on a second click or through its Close button. SetHighscoreManager must be called
 * before the window is first shown, since drawing reads the scores from that manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighscoreGUI : MonoBehaviour
{

    private Rect windowRect;
    private Rect highscoreButton;
    private bool showMenu;
    private Clickable clickable;

    private HighscoreManager highscoreManager;

    // Use this for initialization
    void Start()
    {
        clickable = GetComponent<Clickable>();
        clickable.OnClick += OnClick;

        // The window is sized from the screen at start, minus 25 pixels on each side.
        windowRect = new Rect(25, 25, Screen.width - 50, Screen.height - 50);
        highscoreButton = new Rect(2, 35, 100, 25);

        showMenu = false;


    }

    public void SetHighscoreManager(HighscoreManager highscoreManager)
    {
        this.highscoreManager = highscoreManager;
    }

    void OnClick()
    {
        showMenu = !showMenu;
    }

    void OnRelease()
    {
    }

    void OnGUI()
    {
        if (showMenu)
        {
            // The rectangle GUI.Window returns is stored back, so it carries over to the next
            // frame.
            windowRect = GUI.Window(0, windowRect, displayHighscores, "Highscores");
        }
    }

	void displayHighscores(int windowId)
    {
        GUI.FocusWindow(windowId);

        Dictionary<string, LevelScore> highScoreDict = highscoreManager.GetHighscoreDict();

        foreach (KeyValuePair<string, LevelScore> levelScore in highScoreDict)
        {
            GUILayout.Label(levelScore.Key + " " + levelScore.Value.HighscoreAsString());
        }

        // The button sits 125 pixels from the window's right edge and 50 from its bottom, in
        // window coordinates.
        if (GUI.Button(new Rect(windowRect.width - 125, windowRect.height - 50, 100, 25), "Close"))
        {
            showMenu = !showMenu;
        }
    }
}
