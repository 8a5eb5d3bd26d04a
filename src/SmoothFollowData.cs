using UnityEngine;

/// <summary>
/// One serializable camera preset. SmoothFollow copies every field into its live settings when a
/// preset with a matching name is chosen.
/// </summary>
[System.Serializable]
public class SmoothFollowData
{
    public string name = "Camera";

    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping;
    public float rotationDamping;
    public float distanceScale = 1f;
    public float angleOffset;
    public Vector3 positionOffset;
    public Vector3 rotationOffset;
    public bool isDetectWall = false;
}
