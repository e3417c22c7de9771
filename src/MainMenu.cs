/*
 * Runs the main menu: the language choice saved under the PlayerPrefs key "Lang", switching
 * between menu, controls and intro panels, the menu music, quitting, and loading scene 1. Each
 * view array is indexed by language, so after a switch only the panel for the saved language is
 * active in that group.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	public AudioClip[] clips;
	public GameObject[] introViews = new GameObject[3];
	public GameObject[] canvas = new GameObject[2];
	public GameObject[] mainMenus = new GameObject[3];
	public GameObject[] controlViews = new GameObject[3];
	public AudioSource music;
	bool firstFrame = false;
	bool introPlayed = false;
	int lang = 0;
	void Awake()
	{
		if (PlayerPrefs.HasKey ("Lang")) {
			lang = PlayerPrefs.GetInt ("Lang");
		}else{
			// Storing the default means later reads of "Lang", here and in LanguagePicker, find a
			// saved value.
			PlayerPrefs.SetInt("Lang", lang);
		}
	}

	void Start()
	{
		ExitControls ();
	}

	public void SetLang(int langNum)
	{
		PlayerPrefs.SetInt ("Lang", langNum);
		// The controls view opens straight away in the newly chosen language, since ShowControls
		// reads the key just written.
		ShowControls ();
	}

	void playButtonSound()
	{
		GetComponent<AudioSource> ().Play ();
	}

	public void StartGame()
	{
		playButtonSound ();
		foreach (GameObject g in mainMenus) {
			g.SetActive (false);
		}
		foreach (GameObject g in controlViews) {
			g.SetActive (false);
		}
		foreach (GameObject g in introViews) {
			g.SetActive (false);
		}
		// Each view array needs one entry per language index; a saved value past the end throws
		// IndexOutOfRangeException.
		introViews [PlayerPrefs.GetInt("Lang")].SetActive (true);

	}

	/// <summary>
	/// Plays clips[0] once. When it ends, clips[1] loops. introPlayed stops this from running again.
	/// </summary>
	void Update ()
	{
		if (!firstFrame) {
			music.clip = clips [0];
			music.Play ();
			firstFrame = true;
		} else if (firstFrame && !music.isPlaying && !introPlayed) {
			music.clip = clips [1];
			music.loop = true;
			music.Play ();
			introPlayed = true;
		}
	}

	public void ShowControls() 
	{
		playButtonSound ();
		foreach (GameObject g in mainMenus) {
			g.SetActive (false);
		}
		foreach (GameObject g in controlViews) {
			g.SetActive (false);
		}
			controlViews [PlayerPrefs.GetInt("Lang")].SetActive (true);

	}

	public void ExitControls()
	{
		playButtonSound ();
		foreach (GameObject g in mainMenus) {
			g.SetActive (false);
		}
		mainMenus [PlayerPrefs.GetInt("Lang")].SetActive (true);
	}

	public void ExitGame()
	{
		playButtonSound ();
		Debug.Log ("Exit game!");
		Application.Quit ();
	}

    public void LoadLevel()
    {
        // Scene 1 is the game scene that KeyRecorder.Restart also reloads.
        SceneManager.LoadScene(1);
    }
}
