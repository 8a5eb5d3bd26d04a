using UnityEngine;

/// <summary>
/// The game's time scale: StopMenu sets it to 0 while paused, and Loading back to 1.
/// </summary>
public class TimeManager {

	public static float scale {
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}
}
