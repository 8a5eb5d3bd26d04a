using UnityEngine;
using System;

/// <summary>
/// What happens past a spline's ends: stop, wrap round, or bounce back.
/// </summary>
public enum CurvyClamping
{
    Clamp,
    Loop,
    PingPong
}

public enum CurvyInitialUpDefinition
{
    ControlPoint,
    MinAxis
}

public enum CurvyInterpolation
{
    Linear,
    CatmulRom,
    TCB,
    Bezier
}

public enum CurvyOrientation
{
    None,
    Tangent,
    ControlPoints
}

public enum CurvyOrientationSwirl
{
    None,
    Segment,
    Spline
}

/// <summary>
/// Flag values combine bitwise; All sets every low 16 bits and so covers each named flag.
/// </summary>
[Flags]
public enum CurvySplineGizmos
{
    None = 0,
    /// <summary>
    /// No flag uses 1, so None and Curve stay distinct and Curve starts at 2.
    /// </summary>
    Curve = 2,
    Approximation = 4,
    Tangents = 8,
    Orientation = 16,
    Labels = 32,
    UserValues = 64,
    Network = 128,
    All = 65535
}

public enum SplinePathCloneBuilderMode
{
    CloneIndividual,
    CloneGroup
}

namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// Update method for animated objects
    /// </summary>
    public enum CurvyUpdateMethod
    {
        /// <summary>
        /// object will be animated in Update
        /// </summary>
        Update,
        /// <summary>
        /// object will be animated in LateUpdate
        /// </summary>
        LateUpdate,
        /// <summary>
        /// object will be animated in FixedUpdate
        /// </summary>
        FixedUpdate
    }
}
