/*
 * Runs the rounds of feeding, testing, recording and keeping birds, and the final camera move.
 * NewBird spawns a random bird prefab, and its BirdJam calls SetCurrentBird, which flies the bird
 * to the feeding point and turns on testing. During testing, Update lets keys A to J play the
 * bird's seven notes live. On landing, ReadyForFood offers record, accept and deny. StartRecord
 * runs a recordTime-second timer while RecordingPhase stores every key's state each frame into the
 * BirdJam. AcceptBird sends the bird to the next pillar; RejectBird starts a smack animation whose
 * state exit calls KillBird. PlayAll replays every kept song and moves the camera and cloud to the
 * end view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class KeyRecorder : MonoBehaviour {
	public int numberOfBirds = 5;
	public int recordTime = 5;
	public Vector3 feeding;
	/// <summary>
	/// AcceptBird reads pillers[birdCount-1], so the n-th kept bird perches at pillers[n-1] and the
	/// array needs numberOfBirds entries.
	/// </summary>
	public Vector3[] pillers;
    	public Image countDown;
    	public GameObject recordBar;
	public GameObject[] birds;
	/// <summary>
	/// One clip is picked at random whenever a bird arrives or is killed.
	/// </summary>
	public AudioClip[] clips;

	public Button feed;
	public Button record;
	public Button accept;
	public Button deny;
    	public Button play;
	private List<BirdJam> jams = new List<BirdJam>();
	private bool shouldChirp;
	public Transform cam;
    	public Transform EndGameCamera;
	private bool isEndGame = false;
	public Transform cloud;
	private Vector3 cloudEnd, cloudStart;

	private float startTime;
	private Vector3 startCamVector;
	private float lerpTime = 1f;
	BirdJam currentJam;
	private BirdFlyer bird;

	private int birdCount;
	private Animator anim;
	private bool isTesting = false;
	private bool isRecording = false;
    
    	private float fill = 0;
    	private float currentLerpTime ;
	private float counter;
    	public void Restart()
   	 	{
    	SceneManager.LoadScene(1);
    	}
	
	public void ExitGame()
    	{
		SceneManager.LoadScene(0);
    	}

	void Awake()
	{
		anim = GetComponent<Animator> ();
		startCamVector = cam.transform.position;
		cloudStart = cloud.transform.position;
		// The cloud's path is 13 units to the right. flyLerp uses only half of it (lerp/2), so the
		// cloud moves at most 6.5 units.
		cloudEnd = cloud.transform.position + Vector3.right * 13;
        	// Guarded because the buttons may instead be filled in and hidden by SetUpButtons.
        	if (play != null) {
		play.gameObject.SetActive (false);
		deny.gameObject.SetActive (false);
		accept.gameObject.SetActive (false);
            	play.gameObject.SetActive (false);
		record.gameObject.SetActive (false);
        	}
	}

    /// <summary>
    /// buttonList must hold at least five entries, in the order feed, record, accept, deny, play.
    /// Feed is the only one left visible.
    /// </summary>
    public void SetUpButtons(Button[] buttonList, Image bar, GameObject panel)
    {
        feed = buttonList[0];
        record = buttonList[1];
        accept = buttonList[2];
        deny = buttonList[3];
        play = buttonList[4];
		play.gameObject.SetActive (false);
		deny.gameObject.SetActive (false);
		accept.gameObject.SetActive (false);
		play.gameObject.SetActive (false);
		record.gameObject.SetActive (false);
        countDown = bar;
        recordBar = panel;
        recordBar.SetActive(false);
    }
	public void NewBird()
	{
		anim.SetBool ("Smack", false);
		anim.SetBool ("Accept", false);
		anim.SetBool ("Feed", true);
		// Once numberOfBirds birds have been kept, feeding only sets isEndGame. Update runs the
		// end move only after reachedLimit is also set, which PlayAll does.
		if (birdCount >= numberOfBirds) {
			isEndGame = true;
			return;
		} 
		if (birdCount < numberOfBirds) {
			currentJam = null;
			bird = null;
			// currentJam and bird are filled later, when the new bird's BirdJam.Start calls
			// SetCurrentBird.
			Instantiate (birds [Random.Range (0, birds.Length)]);
		} else {
			reachedLimit = true;
		}
		feed.gameObject.SetActive (false);
		accept.gameObject.SetActive (false);
		deny.gameObject.SetActive (false);
		record.gameObject.SetActive (false);
		accept.gameObject.SetActive (false);
		deny.gameObject.SetActive (false);
        play.gameObject.SetActive(false);
	}

	public void ReadyForFood()
	{
		record.gameObject.SetActive (true);
		accept.gameObject.SetActive (true);
		deny.gameObject.SetActive (true);
	}
	/// <summary>
	/// This only starts the smack animation. The bird is removed when SmackingState leaves that
	/// state and calls KillBird.
	/// </summary>
	public void RejectBird()
	{
		isTesting = false;
		anim.SetBool ("Feed", false);
		anim.SetBool ("Smack", true);
		accept.gameObject.SetActive (false);
        play.gameObject.SetActive(false);
		record.gameObject.SetActive (false);
		deny.gameObject.SetActive (false);

    }

	public void KillBird()
	{
		// The coroutine keeps its own reference to the transform, so clearing bird on the next
		// lines does not stop it.
		StartCoroutine (ByeByeBirdie(bird.transform));
		currentJam = null;
		bird = null;
		feed.gameObject.SetActive (true);
		play.gameObject.SetActive(true);
		GetComponent<AudioSource> ().PlayOneShot (clips [Random.Range(0, clips.Length)]);
	}


	/// <summary>
	/// Pushes the bird right and spins it for 61 frames (index 0 to 60), then destroys it. Steps
	/// use fixedDeltaTime, so each frame moves the same amount at any frame rate; with the default
	/// 0.02 that is 0.2 units and 200 degrees.
	/// </summary>
	IEnumerator ByeByeBirdie(Transform b)
	{
		int index = 0;
		while (index <= 60) {

			b.transform.position += Vector3.right * Time.fixedDeltaTime * 10f;
			b.transform.eulerAngles += Vector3.forward * Time.fixedDeltaTime * 10000f;

			yield return new WaitForEndOfFrame ();
			index++;

		}

		GameObject.Destroy (b.gameObject);

	}

	public void AcceptBird()
	{
        bird.anim.SetBool("Chirp", false);
        bird.anim.SetBool("Idle", true);
		isTesting = false;
		birdCount++;
		// birdCount is raised first, so the first kept bird flies to pillers[0].
		bird.FlyTo (pillers[birdCount-1]);
		// Only birds whose recording finished join jams, so PlayAll skips accepted birds that were
		// never recorded.
		if (currentJam.hasRecording)
			jams.Add (currentJam);
		currentJam = null;
		anim.SetBool ("Feed", false);
		anim.SetBool ("Accept", true);
		feed.gameObject.SetActive (true);
        play.gameObject.SetActive(true);
		accept.gameObject.SetActive (false);
		deny.gameObject.SetActive (false);
		record.gameObject.SetActive (false);
		// With numberOfBirds 5, feed is hidden after the fifth kept bird.
		if (birdCount >= numberOfBirds) {
			feed.gameObject.SetActive (false);
		}

	}
	/// <summary>
	/// Testing starts at once, while the bird is still flying. The true flag makes BirdFlyer call
	/// ReadyForFood when it lands.
	/// </summary>
	public void SetCurrentBird(BirdJam bj)
	{
		GetComponent<AudioSource> ().PlayOneShot (clips[Random.Range(0, clips.Length)]);
		currentJam = bj;
		bird = currentJam.gameObject.GetComponent<BirdFlyer> ();
		bird.FlyTo (feeding, true);
		isTesting = true;
	}
	public void StartRecord()
	{
        fill = 0;
		// RecordingPhase sets counter back to 0 when it starts.
		counter = recordTime;
		record.gameObject.SetActive (false);
		feed.gameObject.SetActive (false);
		deny.gameObject.SetActive (false);
		accept.gameObject.SetActive (false);
        play.gameObject.SetActive(false);
		EndTesting ();
        recordBar.SetActive(true);
		// RecordTimer sets isRecording before starting RecordingPhase, so the recording loop runs
		// at least once.
		StartCoroutine (RecordTimer ());
	}
	public void EndTesting()
	{
		isTesting = false;
	}
	void Update () {
		// Before PlayAll sets reachedLimit, Update handles live testing and the countdown bar.
		// After that, only the end-game camera move runs, and only while isEndGame is set.
		if (!reachedLimit) {
			if (isTesting) {
				TestingPhase ();
			}

			if (isRecording) {

                Debug.Log(fill);
                // The bar drains from full to empty: with recordTime 5 and fill 2.5, fillAmount is
                // 0.5.
                countDown.fillAmount = ((recordTime - fill) / recordTime);
                fill += Time.deltaTime;
			}
		} 
        else if (isEndGame) {
			feed.gameObject.SetActive (false);
            	play.gameObject.SetActive(false);
            flyLerp(startCamVector, EndGameCamera.position);
		}


	}
	/// <summary>
	/// Uses the same time-based lerp as BirdFlyer, but with lerpTime 1, so the camera reaches the
	/// end view in about one second. RotateTowards turns at most lerp/2 degrees per frame, which is
	/// never more than half a degree. When the camera is within 0.01 of the target, clearing
	/// isEndGame stops Update from calling this again.
	/// </summary>
	public void flyLerp(Vector3 pos_st, Vector3 pos_end)
	{

		currentLerpTime += Time.deltaTime;
		if (currentLerpTime > lerpTime)
		{
			currentLerpTime = lerpTime;
		}

		float lerp = currentLerpTime / lerpTime;
		cloud.position = Vector3.Lerp(cloudStart, cloudEnd, lerp/2f);
		this.cam.position = Vector3.Lerp(pos_st, pos_end, lerp);
        
        this.cam.rotation = Quaternion.RotateTowards(this.cam.rotation, EndGameCamera.rotation, lerp/2f);
			if (ApproxEquals(this.cam.position, pos_end, .01f))
			{
				this.cam.position = pos_end;
				isEndGame = false;
				this.Arrived();
			}

	}
	 
	private bool reachedLimit = false;
	/// <summary>
	/// Same per-axis box test as BirdFlyer.ApproxEquals.
	/// </summary>
	public bool ApproxEquals(Vector3 a, Vector3 b, float diff)
	{
		var d = a.x - b.x;
		if (Mathf.Abs(d) > diff)
		{
			return false;
		}
		var e = a.y - b.y;
		if (Mathf.Abs(e) > diff)
		{
			return false;
		}
		var f = a.z - b.z;
		return Mathf.Abs(f) <= diff;
	}




    private void Arrived()
    {
		
    }

	/// <summary>
	/// Every kept song starts looping at once, and the next Update begins the camera move.
	/// </summary>
	public void PlayAll()
	{
		reachedLimit = true;
		for (int i = 0; i < jams.Count; i++) {
			jams [i].SingThatSong ();
		}
		isEndGame = true;
	}

	/// <summary>
	/// When isRecording is cleared after recordTime seconds of scaled time, RecordingPhase leaves
	/// its loop on its next frame and calls RecordingEnded.
	/// </summary>
	IEnumerator RecordTimer()
	{
		isRecording = true;
		StartCoroutine (RecordingPhase ());
		yield return new WaitForSeconds (recordTime);
		isRecording = false;
	}

	/// <summary>
	/// Every frame appends exactly one entry to each key list, pressed or not, so all seven stay
	/// the same length for BirdJam to replay. Keys A, S, D, F, G, H and J map to sources 0 to 6.
	/// GetKey stays true while a key is held, so Play restarts that note on every frame.
	/// </summary>
	IEnumerator RecordingPhase()
	{
		counter = 0;
		while (isRecording) {
			shouldChirp = false;
			var index = 0;

			if (Input.GetKey (KeyCode.A)) {
				shouldChirp = true;
				currentJam.sources [index].Play ();
				currentJam.key1.Add (true);
			} else
				currentJam.key1.Add (false);
			index++;
			if (Input.GetKey (KeyCode.S)) {
				shouldChirp = true;
				currentJam.sources [index].Play ();
				currentJam.key2.Add (true);
			} else
				currentJam.key2.Add (false);
			index++;
			if (Input.GetKey (KeyCode.D)) {
				shouldChirp = true;
				currentJam.sources [index].Play ();
				
				currentJam.key3.Add (true);
			} else
				currentJam.key3.Add (false);
			index++;
			if (Input.GetKey (KeyCode.F)) {
				shouldChirp = true;
				currentJam.sources [index].Play ();
				
				currentJam.key4.Add (true);
			} else
				currentJam.key4.Add (false);
			index++;
			if (Input.GetKey (KeyCode.G)) {
				shouldChirp = true;
				currentJam.sources [index].Play ();
                
				currentJam.key5.Add (true);
			} else
				currentJam.key5.Add (false);
			index++;
			if (Input.GetKey (KeyCode.H)) {
				shouldChirp = true;
				currentJam.sources [index].Play ();
				
				currentJam.key6.Add (true);
			} else
				currentJam.key6.Add (false);
			index++;
			if (Input.GetKey (KeyCode.J)) {
				shouldChirp = true;
				currentJam.sources [index].Play ();
				currentJam.key7.Add (true);
			} else
				currentJam.key7.Add (false);
			index++;
			counter += Time.deltaTime;
			if (shouldChirp) {
				bird.anim.SetBool ("Chirp", true);
				bird.anim.SetBool ("Idle", false);
			} else {
				bird.anim.SetBool ("Chirp", false);
				bird.anim.SetBool ("Idle", true);
			}
			yield return null;
		}
		RecordingEnded ();
	}

	/// <summary>
	/// Setting hasRecording is what lets AcceptBird keep this song. Only accept and deny come back;
	/// the record button stays hidden.
	/// </summary>
	void RecordingEnded()
	{
        bird.anim.SetBool("Chirp", false);
        bird.anim.SetBool("Idle", true);
        currentJam.hasRecording = true;
		accept.gameObject.SetActive (true);
        deny.gameObject.SetActive (true);
        fill = 0;
        recordBar.SetActive(false);

	}


    
	/// <summary>
	/// Same key-to-note mapping as RecordingPhase, but nothing is stored. Update calls this every
	/// frame while isTesting is set.
	/// </summary>
	void TestingPhase()
	{
		var index = 0;
		shouldChirp = false;
		if (Input.GetKey (KeyCode.A)) {
			currentJam.sources [index].Play ();
			shouldChirp = true;
		}
		index++;
		if (Input.GetKey (KeyCode.S))
		{
			currentJam.sources [index].Play ();
			shouldChirp = true;
		}
		index++;
		if (Input.GetKey (KeyCode.D))
		{
			currentJam.sources [index].Play ();
			shouldChirp = true;
		}
			index++;
			if (Input.GetKey (KeyCode.F))
		{
			currentJam.sources [index].Play ();
			shouldChirp = true;
		}
		index++;
		if (Input.GetKey (KeyCode.G))
		{
			currentJam.sources [index].Play ();
			shouldChirp = true;
		}
		index++;
		if (Input.GetKey (KeyCode.H))
		{
			currentJam.sources [index].Play ();
			shouldChirp = true;
		}
	
		index++;
		if (Input.GetKey (KeyCode.J))
		{
			currentJam.sources [index].Play ();
			shouldChirp = true;
		}

			
			if (shouldChirp) {
				bird.anim.SetBool ("Chirp", true);
				bird.anim.SetBool ("Idle", false);
			} else {
				bird.anim.SetBool ("Chirp", false);
				bird.anim.SetBool ("Idle", true);
			}
		index++;
	}
		

}
