using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Hint arrow over a car to hook: once TweenConnectArrow starts it, it bobs between its local
/// position and targetLocalPosition for ever.
/// </summary>
public class ConnectArrow : MonoBehaviour {

    public Vector3 targetLocalPosition = new Vector3(0f, 0.5f, 0f);
    public float durationTime = 0.5f;

    public void TweenConnectArrow()
    {
        HOTween.To(transform, durationTime, new TweenParms().Prop("localPosition", targetLocalPosition).Loops(-1, LoopType.Yoyo));
    }
}
