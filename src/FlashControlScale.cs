using UnityEngine;
using System.Collections;

/// <summary>
/// Flash control scale.
/// </summary>
public class FlashControlScale : MonoBehaviour {
	
	/// <summary>
	/// The local scale.
	/// </summary>
	public Vector3 localScale;

	/// <summary>
	/// The i.
	/// </summary>
	private int i = 5;
	
	/// <summary>
	/// The flash speed.
	/// </summary>
	public int flashSpeed = 10;
	
	/// <summary>
	/// The scale.
	/// </summary>
	public float scale = 0.8f;
	
	/// <summary>
	/// The delta time.
	/// </summary>
	public float deltaTime = 0.5f;

	// Use this for initialization
	void Start () {
		// Stores the starting scale.
		localScale = gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 循环的执行这个函数
	/// </summary>
	/// <returns>The f.</returns>
	IEnumerator loop()
	{
		while(true)
		{
			// 等半秒后，执行flash()函数
			yield return new WaitForSeconds(deltaTime * 1);
			// flash() is an iterator, so calling it without StartCoroutine runs none of its body.
			flash();
		}
	}
	
	/// <summary>
	/// Flash this instance.
	/// </summary>
	IEnumerator flash()
	{
		// 等到半秒后，执行动作
		yield return new WaitForSeconds (deltaTime);
		
		// 等到半秒后，执行动作
		yield return new WaitForSeconds (deltaTime);
	}
}
