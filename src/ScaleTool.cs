/*
 * Uses HOTween to tween localScale toward targetScale on unscaled time, so the tween keeps running
 * when Time.timeScale is 0. BeginScale and EndScale start and stop an endless looping tween, and
 * inTweenFlag makes repeated calls do nothing. The context-menu methods copy scales between the
 * transform and the two fields. In play mode they use mTransform, which is set only in Awake.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScaleTool : MonoBehaviour {

    private Transform mTransform;

    public EaseType easeType;
    public bool isLoop = true;
    public LoopType loopType = LoopType.Yoyo;
    public Vector3 initScale = Vector3.one;
    public Vector3 targetScale = new Vector3(1.05f, 0.95f, 1f);
    public float durationTime = 0.8f;
    public float dalayTime;
    public bool scaleInStart = true;
    public bool isRandom;

    public bool inTweenFlag;

    void Awake()
    {
        mTransform = this.gameObject.transform;
    }

    void Start()
    {
        // The tween started here does not set inTweenFlag, so a later EndScale ignores it until
        // BeginScale has been called.
        if (scaleInStart)
        {
            if (isRandom)
            {
                // The random branch always loops forever and waits a random 1 to 3 seconds,
                // ignoring isLoop and dalayTime.
                HOTween.To(mTransform, durationTime, new TweenParms().Prop("localScale", targetScale).Loops(-1, loopType).Ease(easeType).Delay(Random.Range(1f, 3f)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            }
            else
            {
                if (isLoop)
                {
                    HOTween.To(mTransform, durationTime, new TweenParms().Prop("localScale", targetScale).Loops(-1, loopType).Ease(easeType).Delay(dalayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));
                }
                else
                {
                    // With isLoop off, the tween plays once and leaves the scale at targetScale.
                    HOTween.To(mTransform, durationTime, new TweenParms().Prop("localScale", targetScale).Ease(easeType).Delay(dalayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));
                }
            }

        }
    }

    void LoopScale()
    {
        HOTween.To(mTransform, durationTime, new TweenParms().Prop("localScale", targetScale).Loops(-1, loopType).Ease(easeType).Delay(dalayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }

    #region Logic
    public void BeginScale()
    {
        if (inTweenFlag)
            return;
        inTweenFlag = true;
        gameObject.SetActive(true);
        // Resetting to initScale first means each loop starts from the same scale, even if an
        // earlier tween stopped partway.
        SetInitScale();
        // LoopScale always loops forever, whatever isLoop says.
        LoopScale();
    }

    public void EndScale()
    {
        if (!inTweenFlag)
            return;
        inTweenFlag = false;
        // Kill on the transform stops every tween that targets it, including one started from
        // Start.
        HOTween.Kill(mTransform);
        SetInitScale();
        gameObject.SetActive(false);
    }

    [ContextMenu("GetInitTargetScale")]
    public void GetInitTargetScale()
    {
        if (Application.isPlaying)
        {
            targetScale = mTransform.localScale;
        }
        else
        {
            targetScale = transform.localScale;
        }
    }

    [ContextMenu("SetInitTargetScale")]
    public void SetInitTargetScale()
    {
        if (Application.isPlaying)
        {
            mTransform.localScale = targetScale;
        }
        else
        {
            transform.localScale = targetScale;
        }
    }

    [ContextMenu("GetInitScale")]
    public void GetInitScale()
    {
        if (Application.isPlaying)
        {
            initScale = mTransform.localScale;
        }
        else
        {
            initScale = transform.localScale;
        }
    }

    [ContextMenu("SetInitScale")]
    public void SetInitScale()
    {
        if (Application.isPlaying)
        {
            mTransform.localScale = initScale;
        }
        else
        {
            transform.localScale = initScale;
        }
    }
    #endregion

}
