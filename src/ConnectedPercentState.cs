/*
 * Animates a radial UI fill toward targetFillAmount each frame. It turns GameMain's tow button on
 * only while the fill is full and the car's tow behaviour is neither acting nor auto-adjusting its
 * rotation. SetPercent shows the object and sets the target, and Hide zeroes both the fill and the
 * target. Start calls Hide before it fetches the GameMain instance, so Hide must not use
 * gameMainInstance.
 */
using UnityEngine;

public class ConnectedPercentState : MonoBehaviour {

    public Car carTarget;
    public UnityEngine.UI.Image circleImage;

    public float targetFillAmount;
    public float fillSpeed = 2f;
    public float backSpeed = 4f;

    public bool inHideState;

    public GameMain gameMainInstance;

    void Start()
    {
        Hide();
        gameMainInstance = GameMain.GetInstance();
    }

    #region Logic
    public bool FillFull()
    {
        return GameData.FloatEqule(circleImage.fillAmount, 1f);
    }

    void Update()
    {
        if (!GameData.isStop)
        {
            // Filling up uses fillSpeed and draining uses backSpeed. Mathf.MoveTowards never
            // overshoots, so the fill lands exactly on the target. The animation pauses while
            // GameData.isStop is set, but the button check below still runs every frame.
            if (circleImage.fillAmount < targetFillAmount)
            {
                circleImage.fillAmount = Mathf.MoveTowards(circleImage.fillAmount, targetFillAmount, fillSpeed * Time.deltaTime);
            }
            else if (circleImage.fillAmount > targetFillAmount)
            {
                circleImage.fillAmount = Mathf.MoveTowards(circleImage.fillAmount, targetFillAmount, backSpeed * Time.deltaTime);
            }
        }

        if (FillFull())
        {
            if (!carTarget.towBehavior.inActionTime
                && !carTarget.towBehavior.inAutoAdjustRotationFlag)
            {
                Debug.Log("Connected Percent State ToggleTowButtonEnable");
                gameMainInstance.ToggleTowButtonEnable(true);
            }
        }
        else
        {
            // Any fill short of full turns the button off on every frame, so the button stays on
            // only while the ring is full.
            gameMainInstance.ToggleTowButtonEnable(false);
        }
    }
    #endregion

    public void SetPercent(float value)
    {
        gameMainInstance.taskArrowListControl.Hide();
        inHideState = false;
        gameObject.SetActive(true);
        targetFillAmount = value;
    }

    public void Hide()
    {
        // A second Hide does nothing until SetPercent clears the flag. The flag starts false, so
        // the Hide called from Start does run.
        if (inHideState)
            return;
        inHideState = true;
        gameObject.SetActive(false);

        circleImage.fillAmount = 0;
        targetFillAmount = 0;
    }
}
