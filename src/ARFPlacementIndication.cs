using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using UnityEngine.Experimental.XR;

//information on ARFoundation can be found here:
//https://docs.unity3d.com/Packages/com.unity.xr.arfoundation@4.0/manual/index.html

public class ARFPlacementIndication : MonoBehaviour
{
    public Transform m_HitTransform;
    private ARSessionOrigin arOrigin;

    /// <summary>
    /// Casts from the given screen point and moves m_HitTransform to the first hit only; returns
    /// false and leaves the transform where it was when nothing is hit.
    /// </summary>
    bool HitTestWithResultType(Vector3 point, TrackableType trackableTypes)
    {
        List<ARRaycastHit> hitResults = new List<ARRaycastHit>();
        arOrigin.Raycast(point, hitResults, trackableTypes);
        if (hitResults.Count > 0)
        {
            // The loop never runs past its first pass, so only the nearest hit in the list is
            // used.
            foreach (ARRaycastHit hit in hitResults)
            {
                m_HitTransform.position = hit.pose.position;
                return true;
            }
        }
        return false;
    }

    private void Start()
    {
        // Looked up once at start, so an ARSessionOrigin must already be in the scene; with none,
        // every raycast call fails on a null reference.
        arOrigin = (ARSessionOrigin)FindObjectOfType(typeof(ARSessionOrigin));
    }

    void FixedUpdate()
    {
        if(m_HitTransform != null)
        {
            // Viewport (0.5, 0.5) converted to pixels is the screen centre, e.g. (540, 960) on a
            // 1080x1920 screen.
            Vector3 point = Camera.main.ViewportToScreenPoint(new Vector3(0.5f, 0.5f));
            //TrackableType is a weirdly specific enum that defines more specific types of tracking, you can see them here:
            //https://docs.unity3d.com/ScriptReference/Experimental.XR.TrackableType.html
            foreach (TrackableType type in new[] { TrackableType.PlaneWithinPolygon, TrackableType.PlaneWithinBounds, TrackableType.PlaneEstimatedHorizontal, TrackableType.PlaneEstimatedVertical, TrackableType.PlaneWithinInfinity})
            {
                // Types are tried from the most exact plane match to the loosest, and the first
                // one that hits wins for this step.
                if (HitTestWithResultType(point, type))
                {
                    return;
                }
            }
            //if the raycast does not hit, do nothing
        }
    }
}
