/*
 * Steps a mobile AR tutorial through five screens of explanatory text, advancing one screen for
 * each call to NextState. NextState only sets a flag. Update consumes that flag in the current
 * state's case, moves to the next state and re-arms firstFrame so the new state's one-time setup
 * runs on the following frame. The states' setup turns on the point cloud manager, then the plane
 * manager, then the cursor. OnEnable switches all three off first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

public class TutorialFSM : MonoBehaviour
{
    /// <summary>
    /// States are visited in declared order; Raycast is the last and has no exit.
    /// </summary>
    enum State { Begin, Data, FeaturePoints, Planes, Raycast };
    State state;

    /// <summary>
    /// firstFrame marks that the current state's one-time setup (its text and any enabling) has not
    /// run yet.
    /// </summary>
    bool firstFrame;
    /// <summary>
    /// nextState is a pending advance request, set by NextState and cleared when a state consumes
    /// it.
    /// </summary>
    bool nextState;

    public GameObject sessionOrigin;
    public GameObject cursor;
    ARPlaneManager planeManager;
    ARPointCloudManager pointCloudManager;

    public Text info;

    /// <summary>
    /// Each enable restarts the tutorial from Begin and disables the AR features so they reappear
    /// in order; sessionOrigin must carry both managers, or the enabled assignments below throw.
    /// </summary>
    void OnEnable()
    {
        state = State.Begin;
        firstFrame = true;
        nextState = false;

        pointCloudManager = sessionOrigin.GetComponent<ARPointCloudManager>();
        planeManager = sessionOrigin.GetComponent<ARPlaneManager>();

        pointCloudManager.enabled = false;
        planeManager.enabled = false;
        cursor.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case State.Begin:
                if (firstFrame)
                {
                    info.text = "Welcome to the AR on Mobile tutorial. This short tutorial will familiarize you with key concepts and best practices while using AR on a mobile device. Tap the screen to continue.";
                    firstFrame = false;
                }
                // A tap is taken only after the state's setup has run, in the same frame at the
                // earliest, so each state sets its text before it can be left.
                if (nextState)
                {
                    state = State.Data;
                    nextState = false;
                    firstFrame = true;
                }
                break;
            case State.Data:
                if (firstFrame)
                {
                    info.text = "To create an AR experience, AR apps use device orientation data from sensors such as the accelerometer and gyroscope, and combine this data with data gathered by vision algorithms during each camera frame. Tap the screen to continue.";
                    firstFrame = false;
                }
                if (nextState)
                {
                    state = State.FeaturePoints;
                    nextState = false;
                    firstFrame = true;
                }
                break;
            case State.FeaturePoints:
                if (firstFrame)
                {
                    info.text = "Each camera frame, the software looks for feature points, which are unique landmarks in the environment. The more complex and varied a surface is, the better that surface is for mobile AR. Try aiming the camera at different surfaces to see how some easily generate points, while others, like plain white surfaces, generate less. Tap the screen to continue.";
                    firstFrame = false;
                    // Enabled here and never turned off, so feature points keep showing through
                    // Planes and Raycast.
                    pointCloudManager.enabled = true;
                }
                if (nextState)
                {
                    state = State.Planes;
                    nextState = false;
                    firstFrame = true;
                }
                break;
            case State.Planes:
                if (firstFrame)
                {
                    info.text = "By analyzing the locations of feature points after every camera snapshot, we can infer the location of planes. This way, our app generates a 3D representation of the real world that we can interact with. Tap the screen to continue.";
                    firstFrame = false;
                    planeManager.enabled = true;
                }
                if (nextState)
                {
                    state = State.Raycast;
                    nextState = false;
                    firstFrame = true;
                }
                break;
            // Final state: it has no nextState check, so further taps leave the flag set without
            // effect.
            case State.Raycast:
                if (firstFrame)
                {
                    info.text = "If we want to place content on a surface, we can cast a ray from our camera into space. This is known as raycasting. Move the camera to see how the cursor interacts with the feature points and planes you have generated. Tap the screen to continue.";
                    firstFrame = false;
                    cursor.SetActive(true);
                }
                break;
            default:
                return;
        }

    }

    /// <summary>
    /// Only requests an advance; several calls made before the current state consumes the flag
    /// collapse into one step.
    /// </summary>
    public void NextState()
    {
        nextState = true;
    }
}
