using UnityEngine;

/// <summary>
/// Flash control.
/// </summary>
public class FlashControl : MonoBehaviour {

	/// <summary>
	/// The i.
	/// </summary>
	private int i = 5;
	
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
		if (i == 0) {
			gameObject.GetComponent<Renderer>().enabled = false;
		} else if (i == FlashSpeed / 2) {
			gameObject.GetComponent<Renderer>().enabled = true;;
		}
		i ++;
		// A FlashSpeed of zero would make this modulo throw.
		i = i % FlashSpeed;
	}
}
