using UnityEngine;

/// <summary>
/// Dongtai body.
/// </summary>
public class DongtaiBody : MonoBehaviour 
{
	/// <summary>
	/// The hit sound.
	/// </summary>
	public AudioSource hitSound;
	
	/// <summary>
	/// The has hit.
	/// </summary>
	private bool hasHit;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		
	}

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnCollisionEnter (Collision collision) 
	{
		// Each obstacle charges a penalty only once, on its first hit by an object named "Car" or
		// "Carrier".
		if (!hasHit) {
			if (collision.gameObject.name == "Car" || collision.gameObject.name == "Carrier") {
				
				// Each such hit takes three seconds off the game time.
				GameData.gameTime -= 3f;
				TimeReduceControl.ShowTimeReduce ();
				
				if (GameData.isOnSound) {
					hitSound.volume = GameData.soundValue;
					hitSound.Play ();
				}
				
				hasHit = true;
			}
		}
	}

}
