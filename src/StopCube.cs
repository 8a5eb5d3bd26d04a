/*
 * Trigger zone that times how long a collider named TruckBodyCollider stays inside, for its parent
 * StopStage. Accepted colliders are kept in a list; time runs up from 0 while the list is
 * non-empty and drops back to -1 when it empties, which also calls the parent's SetExit.
 */
using UnityEngine;
using System.Collections.Generic;

public class StopCube : MonoBehaviour {
	public float time;
	public float minDurationTime = 1f;
	public int targetLayer;
	public StopStage parentStopState;

	public GameObject hitObject;
	public Collider lastCollider;

	// Use this for initialization
	void Start () {
		time = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// Counting stops at the first value past minDurationTime, so with 1 the timer settles just
		// above 1; a value of -1 means nothing is inside.
		if(time>=0 && time<=minDurationTime){
			time+=Time.deltaTime;
		}
	}
	
	public List<Collider> triggerInColliderList = new List<Collider>();
	
	void OnTriggerEnter (Collider other) {
		if(other.attachedRigidbody != null && other.attachedRigidbody.gameObject.layer == targetLayer && other.name == "TruckBodyCollider"){
			if(TriggerCondition(other)){
				// Only the first tracked entry restarts the timer; further colliders entering
				// while occupied do not reset it.
				if(triggerInColliderList.Count == 0){
					time = 0;
				}
				this.hitObject = other.attachedRigidbody.gameObject;
				this.lastCollider = other;
				if(!triggerInColliderList.Contains(other)){
					triggerInColliderList.Add(other);
				}
			}
		}
	}
	
	void OnTriggerExit (Collider other) {
		if(other.attachedRigidbody != null && other.attachedRigidbody.gameObject.layer == targetLayer  && other.name == "TruckBodyCollider"){
			if(TriggerCondition(other)){
	        	if(triggerInColliderList.Contains(other)){
					triggerInColliderList.Remove(other);
				}
				if(triggerInColliderList.Count == 0){
	            	time = -1;
					lastCollider = null;
					hitObject = null;
					parentStopState.SetExit();
				}
			}
		}
	}
	
	bool TriggerCondition(Collider other){
		if(other.attachedRigidbody == null){
			return false;
		}
		// At a TowTruck stage only the rigidbody of parentStopState.carTarget counts; every other
		// stage type accepts any collider that passed the name and layer tests.
		if(((parentStopState.parkingStopStageType == ParkingTargetType.TowTruck) &&
			(other.attachedRigidbody == parentStopState.carTarget.rigidbody))||
			(parentStopState.parkingStopStageType != ParkingTargetType.TowTruck)
			){
			return true;
		}
		return false;
	}
}
