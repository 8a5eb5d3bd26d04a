/*
 * Sets this object's world y to targetHeight while keeping x and z, once at Start and again from
 * the context menu. Clearing setHeight turns this off.
 */
using UnityEngine;

public class PathArrow : MonoBehaviour {

    public bool setHeight = true;
    public float targetHeight = 0.01f;

	// Use this for initialization
	void Start () {
        SetHeight();
	}

    [ContextMenu("setHeight")]
    public void SetHeight()
    {
        if (setHeight)
        {
            transform.position = new Vector3(transform.position.x, targetHeight, transform.position.z);
        }
    }
}
