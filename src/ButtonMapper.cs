/*
 * Passes this scene's buttons, countdown bar and record panel to the KeyRecorder in Awake so it
 * can show and hide them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMapper : MonoBehaviour {

	public Button[] myBttons;
    public Image bar;
    public GameObject panel;
	// Use this for initialization
	void Awake () {
		KeyRecorder god = FindObjectOfType (typeof(KeyRecorder)) as KeyRecorder;
        god.SetUpButtons(myBttons, bar, panel);
	}
	
}
