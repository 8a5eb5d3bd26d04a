/*
 * Places this object behind a target at a set distance and height, damps yaw and height
 * separately, and looks at the target on every physics step. Named presets in cameraList can
 * replace the live settings through ChangeCameraByName. FreashCameraData replaces a preset in the
 * list but leaves the live values alone. A child named AnchorPoint, if present, is moved toward
 * positionOffset and rotationOffset. Start unparents this object so that the target's movement
 * reaches it only through this code.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    [SerializeField]
    public Transform target;
    [SerializeField]
    public float rotationDamping;
    [SerializeField]
    public float heightDamping;
    [SerializeField]
    public float angleOffset;
    public Vector3 positionOffset;
    public Vector3 rotationOffset;
    public bool isDetectWall;

    Transform AnchorPoint;

    SmoothFollowData savedCameraData = null;

    public bool adjustAnchorPoint = false;

    public string cameraName = "Camera1";

    [SerializeField]
    public float distance = 10.0f;
    [SerializeField]
    public float height = 5.0f;
    [SerializeField]
    public float distanceScale = 1f;

    public List<SmoothFollowData> cameraList = new List<SmoothFollowData>();

    public Transform GetAnchorPoint
    {
        get
        {
            return AnchorPoint;
        }
    }

    /// <summary>
    /// 子相机摄像头可以动态更改参数
    /// </summary>
    /// <param name="getCameraName"></param>
    /// <returns></returns>
    public SmoothFollowData ReturnCamera(string getCameraName)
    {
        for (int i = 0; i < cameraList.Count; i++)
        {
            // Names must match exactly and the first match is returned, so later entries with the
            // same name are never found. If nothing matches, null is returned.
            if (cameraList[i].name == getCameraName)
            {
                return cameraList[i];
            }
        }

        return null;
    }

    public void FreashCameraData(string getCameraName, SmoothFollowData newData)
    {
        for (int i = 0; i < cameraList.Count; i++)
        {
            // Unlike the lookup, this replaces every entry that has the name.
            if (cameraList[i].name == getCameraName)
            {
                cameraList[i] = newData;
            }
        }
    }

    void FadeChange()
    {
        if (savedCameraData != null)
        {

            cameraName = savedCameraData.name;

            distance = savedCameraData.distance;
            height = savedCameraData.height;
            heightDamping = savedCameraData.heightDamping;
            rotationDamping = savedCameraData.rotationDamping;
            distanceScale = savedCameraData.distanceScale;
            angleOffset = savedCameraData.angleOffset;
            positionOffset = savedCameraData.positionOffset;
            rotationOffset = savedCameraData.rotationOffset;
            isDetectWall = savedCameraData.isDetectWall;
        }
        else
        {
            Debug.Log("没有这个名字的摄像头.");
        }
    }

    public bool ChangeCameraByName(string getCameraName)
    {
        SmoothFollowData cameraData = ReturnCamera(getCameraName);

        // An unknown name leaves all current settings unchanged, logs a message and returns false.
        if (cameraData != null)
        {
            cameraName = cameraData.name;

            distance = cameraData.distance;
            height = cameraData.height;
            heightDamping = cameraData.heightDamping;
            rotationDamping = cameraData.rotationDamping;
            distanceScale = cameraData.distanceScale;
            angleOffset = cameraData.angleOffset;
            positionOffset = cameraData.positionOffset;
            rotationOffset = cameraData.rotationOffset;
            isDetectWall = cameraData.isDetectWall;
            return true;
        }
        else
        {
            Debug.Log("没有这个名字的摄像头.");
            return false;
        }
    }

    public void UpdateCamera(bool ignoreTimedeltaTime = false)
    {

        if (!target)
            return;

        //临时使用调试使用 不应该长期改变值 
        if (AnchorPoint)
        {
            if (ignoreTimedeltaTime)
            {
                AnchorPoint.localPosition = positionOffset;
                AnchorPoint.localRotation = Quaternion.Euler(rotationOffset);
            }
            else
            {
                // The factor is 10 times the step time. At a 0.02-second fixed step that is 0.2,
                // so each step closes a fifth of the remaining gap.
                AnchorPoint.localPosition = Vector3.Lerp(AnchorPoint.localPosition, positionOffset, 10 * Time.deltaTime);
                AnchorPoint.localRotation = Quaternion.Lerp(AnchorPoint.localRotation, Quaternion.Euler(rotationOffset), 10 * Time.deltaTime);
            }
        }
        else
        {
            // The child is searched for only while it is missing, so the offsets start to apply on
            // the call after it is found.
            AnchorPoint = transform.FindChild("AnchorPoint");
        }

        // With angleOffset at 0 the view comes from behind the target along its forward axis, and
        // at 180 it comes from the front.
        var wantedRotationAngle = target.eulerAngles.y + angleOffset;
        var wantedHeight = target.position.y + (height * distanceScale);

        var nowRotationAngle = transform.eulerAngles.y;
        var nowHeight = transform.position.y;

        if (ignoreTimedeltaTime)
        {
            nowRotationAngle = wantedRotationAngle;
        }
        else
        {
            // LerpAngle takes the shorter way around, so going from 359 to 0 degrees does not spin
            // the camera the long way.
            nowRotationAngle = Mathf.LerpAngle(nowRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        }

        if (ignoreTimedeltaTime)
        {
            //目标高度值
            nowHeight = wantedHeight;
        }
        else
        {
            nowHeight = Mathf.Lerp(nowHeight, wantedHeight, heightDamping * Time.deltaTime);
        }

        var currentRotation = Quaternion.Euler(0, nowRotationAngle, 0);
        // Distance is not damped. The position is rebuilt from the target on every step at
        // distance times distanceScale behind the damped yaw; for example, distance 10 with scale
        // 0.5 keeps the camera 5 units back. Only the height comes from the damped value.
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance * distanceScale;
        transform.position = new Vector3(transform.position.x, nowHeight, transform.position.z);

        transform.LookAt(target);
    }

    void Start()
    {
        //detach camera controller from target - interpolation smooths out physics abnormalities that things like camera controller wall hit close distance checking cause.
        //脱离摄像头控制器的目标-插值平滑出的异常物理,如像相机控制墙击接近距离检查原因。
        transform.parent = null;
    }

    void FixedUpdate()
    {
        // This runs on the physics step, so the camera moves in step with physics-driven motion.
        UpdateCamera();
    }

}
