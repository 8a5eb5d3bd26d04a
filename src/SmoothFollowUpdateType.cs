using UnityEngine;

/// <summary>
/// Update method for smooth following
/// </summary>
public enum SmoothFollowUpdateType
{
    /// <summary>
    /// SmoothFollow will be animated in Update.
    /// </summary>
    Update,
    /// <summary>
    /// SmoothFollow will be animated in LateUpdate.
    /// </summary>
    LateUpdate,
    /// <summary>
    /// SmoothFollow will be animated in FixedUpdate.
    /// </summary>
    FixedUpdate,
}
