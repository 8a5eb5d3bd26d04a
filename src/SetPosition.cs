/*
 * Forces this object's local y to the stored targetLocalPosition.y while keeping x and z, at Start
 * and from the context menu. Reset captures the current position and sets the stored y to 0.05.
 */
using UnityEngine;

public class SetPosition : MonoBehaviour {
    public Vector3 targetLocalPosition;

    public bool setHeight = true;

    public void Reset()
    {
        targetLocalPosition = transform.localPosition;
        targetLocalPosition.y = 0.05f;
        SetTargetLocalPosition();
    }

    void Start()
    {
        SetTargetLocalPosition();
    }


    void Update()
    {
    }

    #region Logic
    [ContextMenu("GetTargetLocalPosition")]
    public void GetTargetLocalPosition()
    {
        targetLocalPosition = transform.localPosition;
    }

    [ContextMenu("SetTargetLocalPosition")]
    public void SetTargetLocalPosition()
    {
        // x and z are copied from the transform first, so only y ever changes.
        // GetTargetLocalPosition stores the current y for later use.
        targetLocalPosition.x = transform.localPosition.x;
        targetLocalPosition.z = transform.localPosition.z;

        transform.localPosition = targetLocalPosition;
    }
    #endregion
}
