/*
 * Plays the "Dot" clip on the assigned sprite animator when the component starts.
 */
using UnityEngine;

public class LoadingWidgetControl : MonoBehaviour 
{

	public tk2dSprite car;
	public tk2dSprite LoadingStripe;
    public tk2dSpriteAnimator animation1;

	private float scaleX = 0.05f;



	// Use this for initialization
	void Start () {

        animation1.Play("Dot");

    }
	
}
