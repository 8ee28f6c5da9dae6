/*
 * Handles the pause popup's buttons, heard through the MetaHUDMenu on the object tagged
 * MenuManager. Quit saves high scores and exits, and PlayPause flips isPaused. Back hides the
 * popup and restores normal time only when isPaused is false.
 */
using UnityEngine;

public class MetaPauseMenuPopUp : MonoBehaviour
{
    bool isPaused = false;
	// Use this for initialization
	void Start () 
	{
        GameObject.FindGameObjectWithTag("MenuManager").GetComponent<MetaHUDMenu>().OnMenuButtonClick += OnClick;
	}

    void OnClick(string buttonName)
    {
        if (buttonName == "Quit")
        {
            HighscoreManager scoreManager = (HighscoreManager)FindObjectOfType(typeof(HighscoreManager));
            if (scoreManager != null)
            {
                scoreManager.Save();
            }
            else
            {
                Debug.LogError("No high score manager!");
            }            
            Application.Quit();
        }
        else if (buttonName == "Back")
        {
            if (!isPaused)
            {
                Time.timeScale = 1;
            }
            this.gameObject.SetActive(false);
        }
        else if (buttonName == "PlayPause")
        {
            isPaused = !isPaused;
           
        }
    }
}
