using UnityEngine;

/// <summary>
/// 展示Widgets控制
/// </summary>
public class DisplayWidgetsControl : MonoBehaviour {

	/// <summary>
	/// widgets组件列表, 比如Cube, StartGameDisplayDialog组件
	/// </summary>
	public GameObject[] widgets;
	
	/// <summary>
	/// 按钮列表，比如Button组件
	/// </summary>
	public tk2dUIItem[] buttons;

	/// <summary>
	/// 计时器
	/// </summary>
	private float time = 0.5f;

	/// <summary>
	/// 当组件开启时响应的函数
	/// </summary>
	void OnEnable () 
	{
		// Only the first button closes the display; subscribing in OnEnable and unsubscribing in
		// OnDisable keeps it to one handler.
		buttons[0].OnClick += OnDestroyDisplay;
	}

	/// <summary>
	/// 当组件关闭时响应的函数
	/// </summary>
	void OnDisable () 
	{
		buttons[0].OnClick -= OnDestroyDisplay;
	}

	/// <summary>
	/// 启动函数，在执行Update()方法前被执行
	/// </summary>
	void Start()
	{
		if (PlayerPrefs.GetInt ("Display", -1) == 1) {
			Destroy (gameObject);
		} else {
			PlayerPrefs.SetInt ("Display", 1);
		}
	}

	/// <summary>
	/// 响应帧
	/// </summary>
	void Update () 
	{
	}
	
	void OnGUI()
	{

	}

	/// <summary>
	/// 响应关闭组件的函数
	/// </summary>
	private void OnDestroyDisplay()
	{
		Destroy(gameObject);
	}
}
