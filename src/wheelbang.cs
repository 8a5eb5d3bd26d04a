/*
 * Keeps a visual wheel matched to a WheelCollider each frame: a downward ray from the collider's
 * center places it one radius above the ground, or at full suspension drop if nothing solid is
 * hit, and its rotation combines accumulated roll with the steer angle.
 */
using UnityEngine;
public class wheelbang : MonoBehaviour {
	private float rotationValue;
	public Vector3 targetRotationValue;
	public WheelCollider CorrespondingCollider;
	public Rigidbody connectRigidBody;
	public bool connectedWheel;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;

		Vector3 CenterWheel = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
		if (Physics.Raycast(CenterWheel, -CorrespondingCollider.transform.up, out hit, (CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius)) && !hit.collider.isTrigger)
		{
			transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		}
		else
		{
			transform.position = CenterWheel - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}

		//这里的Y值由车体的转向值确定
		targetRotationValue.x = rotationValue;
		targetRotationValue.y = CorrespondingCollider.steerAngle;
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(targetRotationValue);

		if(connectedWheel){
			rotationValue += connectRigidBody.velocity.magnitude * Time.deltaTime * Mathf.Sign(CorrespondingCollider.rpm);
		}else{
			// rpm*6 turns revolutions per minute into degrees per second (360/60), e.g. 100 rpm
			// over 0.02 s adds 12°; a connected wheel instead rolls by the linked body's speed,
			// signed by the rpm direction.
			rotationValue += CorrespondingCollider.rpm*6 * Time.deltaTime;
		}
	}
}
