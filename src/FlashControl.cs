using UnityEngine;

/// <summary>
/// Flash control.
/// </summary>
public class FlashControl : MonoBehaviour {

	/// <summary>
	/// The frame counter.
	/// </summary>
	private int frameCounter = 5;
	
	/// <summary>
	/// The flash speed.
	/// </summary>
	public int FlashSpeed = 10;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// Frame counter: hidden at zero and shown at half of FlashSpeed, so each state lasts half
		// a cycle, measured in frames rather than time.
		if (frameCounter == 0) {
			gameObject.GetComponent<Renderer>().enabled = false;
		} else if (frameCounter == FlashSpeed / 2) {
			gameObject.GetComponent<Renderer>().enabled = true;
		}
		frameCounter ++;
		// A FlashSpeed of zero would make this modulo throw.
		frameCounter = frameCounter % FlashSpeed;
	}
}
