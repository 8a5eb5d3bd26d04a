/*
 * Holds one inspector-assigned GameObject reference and has no runtime behaviour.
 */
using UnityEngine;

public class LoadingWidgetInstance : MonoBehaviour {

	public GameObject loadingPlayerPrefs;
	void Start () {

	}
	
	void Update () {

	}
}
