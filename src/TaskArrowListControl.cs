using UnityEngine;

/// <summary>
/// Task arrow bar over the tow truck: points at the next task, measured on the ground plane.
/// </summary>
public class TaskArrowListControl : MonoBehaviour {
    public StopStage[] missionList;
    public StopStage towTargetParkingStages;
    public TowBehaviorConnectItem[] connectedVehicles;
    public Car carTarget;

    public Transform arrow;
    public Vector3[] viewLocalPositions;

    /// <summary>
    /// With no car hooked the next task is the nearest connect item not complete, with one hooked
    /// the nearest mission not complete; once none is left, the truck's own bay.
    /// </summary>
    public void Show()
    {
        Transform target = null;
        float closeDistance = float.MaxValue;

        if (carTarget.towBehavior.currentConnectedItem == null)
        {
            for (int i = 0; i < connectedVehicles.Length; i++)
            {
                float distance = GroundDistance(connectedVehicles[i].transform);
                if (!connectedVehicles[i].ISComplete && distance < closeDistance)
                {
                    closeDistance = distance;
                    target = connectedVehicles[i].transform;
                }
            }
        }
        else
        {
            for (int i = 0; i < missionList.Length; i++)
            {
                float distance = GroundDistance(missionList[i].transform);
                if (!missionList[i].ISComplete && distance < closeDistance)
                {
                    closeDistance = distance;
                    target = missionList[i].transform;
                }
            }
        }

        if (target == null)
        {
            target = towTargetParkingStages.transform;
        }

        SetTargetDirection(target);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns the arrow toward the target as seen from the car; height is ignored.
    /// </summary>
    public void SetTargetDirection(Transform target)
    {
        Vector3 direction = target.position - carTarget.transform.position;
        direction.y = 0;
        arrow.rotation = Quaternion.LookRotation(direction);
    }

    /// <summary>
    /// Moves the bar to the local position kept for the camera view; an index outside
    /// viewLocalPositions is ignored.
    /// </summary>
    public void SetPosition(int cameraViewIndex)
    {
        if (cameraViewIndex < 0 || cameraViewIndex >= viewLocalPositions.Length)
            return;
        transform.localPosition = viewLocalPositions[cameraViewIndex];
    }

    float GroundDistance(Transform target)
    {
        Vector3 distanceVector = carTarget.transform.position - target.position;
        distanceVector.y = 0;
        return distanceVector.magnitude;
    }
}
