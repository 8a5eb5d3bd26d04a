/*
 * Finds the nearest eligible parking StopStage to the car, or to the item it tows, and animates a
 * radial fill that callers set through SetPercent. When the fill is full, it does one of three
 * things: ends the tow on the last stop, turns the tow button on, or closes the tow once all
 * missions are done. That choice is driven by leftCount and isAllComplete, which FreshMissionState
 * refreshes. CheckShowPercent picks targetParkingStopStages and reports whether the percent should
 * be shown, using whatever leftCount FreshMissionState last stored.
 */
using UnityEngine;

public class ParkingPercentState : MonoBehaviour {

    public Car carTarget;
    public UnityEngine.UI.Image circleImage;

    public float targetFillAmount;
    public bool inHideState;
    
    public float fillSpeed = 1f;
    public float backSpeed = 1f;

    public float showPercentMaxDistance = 5f;

    public float currentTempCarDistance;
    public float currentMinCarDistance;
    public Transform carTargetTransform;
    public StopStage targetParkingStopStages;
    public StopStage[] parkingStopStages;

    public GameMain gameMainInstance;

    public bool isAllComplete;
    public int leftCount;
    //保存是否连接装置的标志位
    public bool _connectItemFlag = false;

    void Start()
    {
        Hide();
        gameMainInstance = GameMain.GetInstance();
    }




    #region Logic
    void Update()
    {
        if (!GameData.isStop)
        {
            // backSpeed is not used; both directions step by fillSpeed per second. Image keeps
            // fillAmount between 0 and 1, so a target of 1 is reached exactly.
            if (circleImage.fillAmount < targetFillAmount)
            {
                circleImage.fillAmount += fillSpeed * Time.deltaTime;
            }
            else if (circleImage.fillAmount > targetFillAmount)
            {
                circleImage.fillAmount -= fillSpeed * Time.deltaTime;
            }
        }

        if (FillFull())
        {
            if (leftCount > 0)
            {
                //如果已经处于挂钩了  并且是倒数第1个点位了
                if (_connectItemFlag && leftCount == 1)
                {
                    // The tow is ended through GameMain's car and the ring is hidden. The return
                    // skips the rest of the checks for this frame.
                    gameMainInstance.carTarget.TowDown();
                    Hide();
                    return;
                }


                // While the tow action is playing, the button is left as it is.
                if (carTarget.towBehavior.inActionTime)
                {
                    return;
                }

                Debug.Log("Parking Percent State ToggleTowButtonEnable");

                gameMainInstance.ToggleTowButtonEnable(true);
            }
            else
            {
                // With nothing left and every mission complete, the tow is closed and the ring
                // hidden. If leftCount is 0 but isAllComplete is false, nothing happens. A fill
                // below full never turns the button off in this class.
                if (isAllComplete)
                {
                    gameMainInstance.carTarget.CloseTow();
                    Hide();
                    return;
                }
            }
        }
    }
    #endregion

    public void SetParkingConnectItemFlag(bool flag)
    {
        _connectItemFlag = flag;
    }

    public bool GetParkingConnectItemFlag()
    {
        return _connectItemFlag;
    }

    public void FreshMissionState()
    {
        isAllComplete = false;
        // CheckMissionLeftCount returns the remaining count and also sets isAllComplete through
        // its out parameter.
        leftCount = gameMainInstance.CheckMissionLeftCount(out isAllComplete);
    }

    public bool CheckShowPercent(bool connectItemFlah = false)
    {
        // Distances are measured from the connected item's centerPivot when there is one, and from
        // the car otherwise.
        if (carTarget.towBehavior.currentConnectedItem != null)
        {
            carTargetTransform = carTarget.towBehavior.currentConnectedItem.centerPivot;
        }
        else
        {
            carTargetTransform = carTarget.transform;
        }

        currentTempCarDistance = float.MaxValue;
        currentMinCarDistance = float.MaxValue;
        targetParkingStopStages = null;


        for (int i = 0; i < parkingStopStages.Length; i++)
        {
            //如果挂了连接部件 且目标不是最后一个计划  不应该出现这些计划
            if (connectItemFlah && leftCount > 1 && (parkingStopStages[i].towParkingStopStage != null || parkingStopStages[i].parkingStopStageType == ParkingTargetType.TowTruck))
            {
                continue;
            }

            //如果不是挂车计划  并且终点设置不对   不应该出现这些计划
            if (connectItemFlah && carTarget.towBehavior.currentConnectedItem != null && carTarget.towBehavior.currentConnectedItem.parkingType != parkingStopStages[i].parkingStopStageType)
            {
                continue;
            }

            // This is a full 3D distance. The strict comparison means the first stage in
            // parkingStopStages wins a tie.
            currentTempCarDistance = (carTargetTransform.position - parkingStopStages[i].transform.position).magnitude;
            if (currentTempCarDistance < currentMinCarDistance)
            {
                currentMinCarDistance = currentTempCarDistance;
                targetParkingStopStages = parkingStopStages[i];
            }
        }

        // If no stage passed the filters, the minimum stays float.MaxValue and this test fails, so
        // the null target is never read. If the nearest stage is within range but already
        // complete, the method returns false without trying the next nearest one; for example,
        // with stages at 3 and 4 units where the 3-unit stage is complete, it returns false.
        if (currentMinCarDistance <= showPercentMaxDistance)
        {
            if (!targetParkingStopStages.ISComplete)
            {
                return true;
            }
            else
            {
                targetParkingStopStages = null;
                return false;
            }
        }
        else
        {
            targetParkingStopStages = null;
            return false;
        }
    }

    #region Logic
    public void SetPercent(float value)
    {
        inHideState = false;
        gameObject.SetActive(true);
        targetFillAmount = value;
    }

    public void Hide()
    {
        // A second Hide does nothing until SetPercent clears the flag.
        if (inHideState)
            return;
        inHideState = true;
        gameObject.SetActive(false);

        circleImage.fillAmount = 0;
        targetFillAmount = 0;
    }

    public bool FillFull()
    {
        return GameData.FloatEqule(circleImage.fillAmount, 1);
    }
    #endregion
}
