using UnityEngine;
using Holoville.HOTween;
using DG.Tweening;

/// <summary>
/// Popup for a time penalty that fades its text out while moving, then destroys itself.
/// </summary>
public class TimeReduceControl : MonoBehaviour {
	public Transform gameMainTransform;
	public tk2dTextMesh text;
	public Vector3 targetLocalPosition;
	public float animationTime = 1;
	// Use this for initialization
	void Start () {
		ShowTween();
	}
	
	private void ShowTween(){
		if(gameMainTransform==null){
			gameMainTransform = GameMain.GetInstance().transform;
		}
		// Reparented under the game root so it shows at that root's origin whatever the spawn
		// point.
		transform.parent = gameMainTransform;
		transform.localPosition = Vector3.zero;
		DG.Tweening.DOTween.To(()=>text.color,x=>text.color=x,Color.clear,animationTime).OnComplete(EndShow);
		transform.DOLocalMove(targetLocalPosition,animationTime);
	}
	
	public void EndShow(){
		GameObject.Destroy(gameObject);
	}
	
	public static void ShowTimeReduce(){
		GameObject.Instantiate(Resources.Load("Prefab/TimeReduce"));
	}
	
	public static void InitResources(){
		// Spawns one copy far above the scene and destroys it within the frame, before its Start
		// can move it under the game root and show it.
		GameObject.Destroy(GameObject.Instantiate(Resources.Load("Prefab/TimeReduce"),Vector3.up*1000,Quaternion.identity));
	}
}
