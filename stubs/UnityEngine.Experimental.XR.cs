// Stand-in for the AR device's trackable kinds (namespace UnityEngine.Experimental.XR).
using System;

namespace UnityEngine.Experimental.XR
{
    [Flags]
    public enum TrackableType
    {
        PlaneWithinPolygon = 1,
        PlaneWithinBounds = 2,
        PlaneWithinInfinity = 4,
        PlaneEstimatedHorizontal = 8,
        PlaneEstimatedVertical = 16,
    }
}
