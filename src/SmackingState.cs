using UnityEngine;

public class SmackingState : StateMachineBehaviour {

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		
		KeyRecorder god = FindObjectOfType (typeof(KeyRecorder)) as KeyRecorder;
		god.transform.GetComponent<AudioSource> ().Play ();
		god.KillBird ();
	}
}
