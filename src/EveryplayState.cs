/*
 * A component whose recording callback and frame methods have empty bodies.
 */
using UnityEngine;
 
public class EveryplayState : MonoBehaviour {
	private void OnReadyForRecording(bool ready) {
    }

	void Start () {

	}

	void Update () {
	
	}
}
