/*
 * Shows the canvas whose index matches the saved "Lang" preference and hides the rest. When no
 * index matches, including a missing key that GetInt reads as 0 on an empty array, canvas 0 is
 * shown.
 */
using UnityEngine;

public class LanguagePicker : MonoBehaviour {

	public GameObject[] canvas = new GameObject[3];
	// Use this for initialization
	void Awake () {
		int lang = PlayerPrefs.GetInt ("Lang");
		EnableCanvas (lang);
	}
	
	void EnableCanvas(int index)
	{
		bool isSet = false;
		for (int i = 0; i < canvas.Length; i++) 
		{
			if (i == index) 
			{
				canvas [i].SetActive (true);
				isSet = true;
			} else
				canvas [i].SetActive (false);
		}
		if (!isSet)
			canvas [0].SetActive (true);
	}
}
