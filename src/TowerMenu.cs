using System;
using UnityEngine;

public class TowerMenu : MonoBehaviour
{
	// Delegate for "use Mouse"
	public delegate void clickedUseMouseDelegate();

	public static event clickedUseMouseDelegate clickedUseMouse;
	
	[SerializeField]
	private bool showDialog = true; // Show dialog - tower description
	
	private int showDialogPage = 1;
	
	private int[] cost = new int[5];
	
	private bool showNextWaveButton = true;
}
