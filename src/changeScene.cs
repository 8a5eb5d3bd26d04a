/*
 * Starts an async load of the level named in the static changeSceneName and shows its 0 to 1
 * progress every frame.
 */
using UnityEngine;
using System.Collections;

public class changeScene : MonoBehaviour {
	public tk2dTextMesh text;
	
	public static string changeSceneName = "sad";
	private AsyncOperation async;   
      
	void Start(){   
		StartCoroutine(loadScene());
	}   
      
	IEnumerator loadScene(){   
		async = Application.LoadLevelAsync(changeSceneName);
		
		yield return async;
	}
	
	void Update(){
		text.text = ""+async.progress;
		text.Commit();
	}
}
