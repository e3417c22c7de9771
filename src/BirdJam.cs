/*
 * Holds one bird's seven notes and its recorded performance, and replays that performance in a
 * loop. Start adds seven AudioSources, loads clips "1" to "7" from the Resources folder named by
 * tuneFolder, and registers the bird with the KeyRecorder, which sends it to the feeding point.
 * While recording, KeyRecorder appends one entry per frame to each of key1 to key7. PlayTune walks
 * those lists one frame per step, playing each pressed note and switching between chirp and idle
 * animation, then starts itself again through LoopSong.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdJam : MonoBehaviour
{
	public string tuneFolder;
	public bool hasRecording = false;
	public bool isSinging = false;
	/// <summary>
	/// The array size fixes the note count at seven. Start replaces every slot with a newly added
	/// component.
	/// </summary>
	public AudioSource[] sources = new AudioSource[7];
	KeyRecorder god;
	BirdFlyer bird;
	bool shouldChirp = false;


	public List<bool> key1 = new List<bool>();
	public List<bool> key2 = new List<bool>();
	public List<bool> key3 = new List<bool>();
	public List<bool> key4 = new List<bool>();
	public List<bool> key5 = new List<bool>();
	public List<bool> key6 = new List<bool>();
	public List<bool> key7 = new List<bool>();

    // Use this for initialization
    void Start () {
		bird = GetComponent<BirdFlyer> ();

		for (var i = 0; i < sources.Length; i++) {
			sources [i] = gameObject.AddComponent<AudioSource> ();
		}

		for (int i = 0; i < sources.Length; i++) {
			// Paths are built as tuneFolder/1 up to tuneFolder/7, so sources[0] plays clip "1".
			// Resources.Load returns null when the asset is missing.
			sources [i].clip = Resources.Load(tuneFolder + "/" + (i + 1)) as AudioClip; 
		}

		god = FindObjectOfType (typeof(KeyRecorder)) as KeyRecorder;
		// SetCurrentBird makes this the bird under test and starts its flight to the feeding
		// point.
		god.SetCurrentBird (this);
	}
	
	public void SingThatSong()
	{
		StartCoroutine (PlayTune ());

	}

	IEnumerator PlayTune()
	{
		isSinging = true;
		// key1.Count sets the song length, and all seven lists are read with the same i.
		// RecordingPhase keeps their lengths equal by adding to every list on each frame.
		for (int i = 0; i < key1.Count; i++) {
			shouldChirp = false;
			var index = 0;

			if (key1 [i]) {
				shouldChirp = true;
				sources [index].Play ();
			}
			index++;
			if (key2 [i]) {
				shouldChirp = true;
				sources [index].Play ();
			}
			index++;
			if (key3 [i]) {
				shouldChirp = true;
				sources [index].Play ();
			}
			index++;
			if (key4 [i]) {
				shouldChirp = true;
				sources [index].Play ();
			}
			index++;
			if (key5 [i]) {
				shouldChirp = true;
				sources [index].Play ();
			}
			index++;
			if (key6 [i]) {
				shouldChirp = true;
				sources [index].Play ();
			}
			index++;
			if (key7 [i]) {
				shouldChirp = true;
				sources [index].Play ();
			}
			if (shouldChirp) {
				bird.anim.SetBool ("Chirp", true);
				bird.anim.SetBool ("Idle", false);
			} else {
				bird.anim.SetBool ("Chirp", false);
				bird.anim.SetBool ("Idle", true);
			}
			index++;
			// One step per rendered frame, so playback speed follows the current frame rate, not
			// the time the recording took.
			yield return null;
		}
		LoopSong ();
	}

	/// <summary>
	/// Each pass of the song runs as a new coroutine started here.
	/// </summary>
	void LoopSong()
	{
		StartCoroutine (PlayTune ());
	}
}
