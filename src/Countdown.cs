using UnityEngine;
using System.Collections;

public class Countdown : MonoBehaviour
{
	// Text
	private TextMesh thisTextMesh;

	[SerializeField] private float animationSpeed = 2f;
	// Second
	private int seconds;
	// Minutes
	private int minutes;
	// Increase font
	private int fontIncrease = 1;
	private bool increasing = true; // Is it increasing
	private bool init;// === initializing

	// Initializing
	private void initializeMesh()
	{
		if(!thisTextMesh)
		{
			thisTextMesh = GetComponent<TextMesh>();
		}

		init = true;
	}

	// Assign Time
	public void assignTime(float time)
	{
		minutes = (int)time/60;
		seconds = (int)time - (minutes * 60);

		StartCoroutine(countownCoroutine());
		StartCoroutine(BounceBehaviour());
	}

	// Count down one second at a time, borrowing a minute when the seconds run out
	IEnumerator countownCoroutine()
	{
		while(seconds > 0 || minutes > 0)
		{
			initializeMesh();
			seconds --;
			if(seconds < 0 && minutes > 0)
			{
				minutes --;
				seconds = 59;
			}

			// Below 10 secs, pad with a zero so the countdown shows 2:09 instead of 2:9
			if(seconds<10)
			{
					thisTextMesh.text = minutes.ToString() + ":" + "0" + seconds.ToString();

			}
			else
				thisTextMesh.text = minutes.ToString() + ":" + seconds.ToString();
			yield return new WaitForSeconds(1f);

		}
	}
	IEnumerator BounceBehaviour()
	{
		while(init)
		{
			// If itis still increasing
			if(increasing)
			{
				// Font size increase
				thisTextMesh.fontSize += fontIncrease;

				// If font size hits 22, it will start to decrease
				if(thisTextMesh.fontSize > 22)
				{
					increasing = false;
				}

			}
			// Decreasing font size
			else
			{
				thisTextMesh.fontSize -= fontIncrease;
				
				// If font size hits 13, it will start to increase
				if(thisTextMesh.fontSize < 13)
				{
					increasing = true;
				}
			}

			// Wait until its idle time is over before it continues
			yield return new WaitForSeconds(1f/(animationSpeed*10f));
		}
	}
}
