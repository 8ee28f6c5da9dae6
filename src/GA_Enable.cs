/*
 * Copies the Inspector flag GAon into the static GAEnable once at Start, so other code can check
 * the analytics switch without holding a reference.
 */
using System;

using System.Text;
using System.Linq;
using UnityEngine;

public class GA_Enable : MonoBehaviour
{
	public static bool GAEnable = false;
	public bool GAon;
	private int size = 16;
	
    // Use this for initialization
    void Start()
    {
	if (GAon)
	{
		GAEnable = true;
	}
        
    }

	/// <summary>
	/// Builds a string of size random decimal digits.
	/// </summary>
	private string RandomString()
	{
		StringBuilder builder = new StringBuilder();
		for(int i = 0; i < size; i++)
		{
			builder.Append(UnityEngine.Random.Range(0,9).ToString());
		}
		return builder.ToString();		
	}
}
