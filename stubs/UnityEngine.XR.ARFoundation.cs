// Stand-in for AR Foundation and the AR device (namespace UnityEngine.XR.ARFoundation): the host
// places the device's detected planes as ARPlane objects, and raycasts from the screen meet them.
// The device reports no estimated planes.
using System;
using System.Collections.Generic;
using UnityEngine.Experimental.XR;

namespace UnityEngine.XR.ARFoundation
{
    public class ARSessionOrigin : MonoBehaviour
    {
        /// <summary>
        /// Casts the main camera's ray through the screen point against every active plane and keeps,
        /// nearest first, the hits whose type meets the mask.
        /// </summary>
        public bool Raycast(Vector2 screenPoint, List<ARRaycastHit> hitResults, TrackableType trackableTypeMask)
        {
            Ray ray = Camera.main.ScreenPointToRay(screenPoint);
            hitResults.Clear();
            foreach (ARPlane plane in PlayerLoop.Active<ARPlane>())
            {
                Transform pose = plane.transform;
                float facing = Vector3.Dot(ray.direction, pose.up);
                float distance = Vector3.Dot(pose.position - ray.origin, pose.up) / facing;
                if (facing == 0 || distance < 0)
                    continue;
                Vector3 point = ray.GetPoint(distance);
                Vector3 local = Quaternion.Inverse(pose.rotation) * (point - pose.position);
                TrackableType hitType = Math.Abs(local.x) <= plane.size.x / 2 && Math.Abs(local.z) <= plane.size.y / 2
                    ? TrackableType.PlaneWithinPolygon | TrackableType.PlaneWithinBounds | TrackableType.PlaneWithinInfinity
                    : TrackableType.PlaneWithinInfinity;
                if ((hitType & trackableTypeMask) != 0)
                    hitResults.Add(new ARRaycastHit(new Pose(point, pose.rotation), hitType & trackableTypeMask, distance));
            }
            hitResults.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hitResults.Count > 0;
        }
    }

    /// <summary>A plane that the device detected: its width along local x and length along local z.</summary>
    public class ARPlane : MonoBehaviour
    {
        public Vector2 size { get; set; }
    }

    public class ARPlaneManager : MonoBehaviour
    {
    }

    public class ARPointCloudManager : MonoBehaviour
    {
    }

    public struct ARRaycastHit
    {
        public ARRaycastHit(Pose pose, TrackableType hitType, float distance)
        {
            this.pose = pose;
            this.hitType = hitType;
            this.distance = distance;
        }

        public Pose pose { get; }
        public TrackableType hitType { get; }
        public float distance { get; }
    }
}
