/*
 * Finds the nearest StopStage that is not yet complete, measured on the ground plane. It then
 * either hands that stage to TaskArrowListControl or turns this arrow's root toward it in the
 * car's local frame. Update does nothing, so the direction changes only when Show or
 * FreshDirection is called. Show refreshes the direction before it activates the object.
 */
using UnityEngine;

public class MissionDirectionArrow : MonoBehaviour {
    public Transform root;
    public Transform carTargetTransform;
    public StopStage[] missionList;

    public TowBehaviorConnectItem[] conectedVehicles;

    public StopStage currentTargetMission;

    public float currentCarTargetDistance;
    public float currentCloseDistance;
    public float changeTargetMinOffset = 0.01f;

    public Vector3 currentDistanceVector;

    public bool inHideState;

    public bool xAxis;
    public bool yAxis;
    public bool zAxis = false;
    public bool reverser;
    public Vector3 currentLocalRotation;


    public float angle;

    public TaskArrowListControl taskArrowListControl;
    public bool showInCarPosition = false;



    void Start()
    {

    }

    void Update()
    {

    }

    #region Logic
    public void FreshDirection()
    {
        currentCarTargetDistance = float.MaxValue;
        currentCloseDistance = float.MaxValue;
        currentTargetMission = null;

        for (int i = 0; i < missionList.Length; i++)
        {
            if (missionList[i].ISComplete)
            {
                continue;
            }

            currentDistanceVector = carTargetTransform.position - missionList[i].transform.position;

            // Height is zeroed so that only ground distance is compared.
            currentDistanceVector.y = 0;
            currentCarTargetDistance = currentDistanceVector.magnitude;


            // A later stage replaces the current pick only if it is closer by at least
            // changeTargetMinOffset, so on near ties the earlier stage in missionList wins. If
            // every stage is complete, currentTargetMission stays null and nothing is changed.
            if (currentCarTargetDistance <= (currentCloseDistance - changeTargetMinOffset))
            {
                currentCloseDistance = currentCarTargetDistance;

                currentTargetMission = missionList[i];
            }
        }

        if (currentTargetMission != null)
        {
            if (showInCarPosition)
            {
                taskArrowListControl.SetTargetDirection(currentTargetMission.transform);

            }
            else
            {

                currentDistanceVector = carTargetTransform.InverseTransformPoint(currentTargetMission.transform.position);

                taskArrowListControl.Hide();

                // The car-local forward offset (z) is moved into y because the arrow points along
                // its up axis. A target 5 units ahead gives (0, 5, 0), which means no rotation. A
                // target 5 units to the right gives (5, 0, 0), which gives a z angle of 270.
                currentDistanceVector.y = currentDistanceVector.z;
                currentDistanceVector.z = 0;

                if (reverser)
                {
                    currentDistanceVector *= -1;
                }
                root.localRotation = Quaternion.FromToRotation(Vector3.up, currentDistanceVector);
                // Only the computed z angle is kept; x and y come from currentLocalRotation.
                currentLocalRotation.z = root.localRotation.eulerAngles.z;
                root.localRotation = Quaternion.Euler(currentLocalRotation);

            }
        }
    }
    #endregion


    public void Hide()
    {
        if (inHideState)
            return;


        taskArrowListControl.Hide();

        gameObject.SetActive(false);
    }

    public void Show()
    {
        FreshDirection();

        inHideState = false;

        // With showInCarPosition set, this object stays inactive because TaskArrowListControl
        // shows the direction instead.
        if (showInCarPosition)
        {
        }
        else
        {

            gameObject.SetActive(true);
        }
    }
}
