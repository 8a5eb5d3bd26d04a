using UnityEngine;

/// <summary>
/// Only holds sprite and animator references. Start and Update are empty.
/// </summary>
public class StartSurfaceButtonControl : MonoBehaviour
{
	public tk2dSprite t_Pic;
	public tk2dSprite t_txt;
    public tk2dSpriteAnimator animator;
	public float deltaTime = 1f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
