/*
 * Freezes the rigidbody while GameData.isStop holds: the first paused frame saves velocities and
 * makes it kinematic, the first unpaused frame restores both.
 */
using UnityEngine;

public class physicStop : MonoBehaviour {
	Vector3 saveVelocity;
	Vector3 saveAngleVelocity;

	private bool hasSave;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.isStop && !hasSave){
			hasSave = true;
			saveVelocity = rigidbody.velocity;
			saveAngleVelocity = rigidbody.angularVelocity;
			rigidbody.isKinematic = true;
		}
		
		if(!GameData.isStop && hasSave){
			rigidbody.isKinematic = false;
			hasSave = false;
			rigidbody.velocity = saveVelocity;
			rigidbody.angularVelocity = saveAngleVelocity;
		}
	}
	
	void FixUpdate(){
	}
}
