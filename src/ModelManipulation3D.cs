using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

public class ModelManipulation3D : MonoBehaviour {

    /// <summary>
    /// Written nowhere in this class.
    /// </summary>
    private Vector2 touchOrigin;
    public GameObject model;
    public Transform modelCenter;
    public float speedRatio;
    public Canvas canvas;

    GraphicRaycaster gRC;
    EventSystem eS;
    PointerEventData pED;

    // Use this for initialization
    void Start () {
        // This component must sit on the same object as the EventSystem.
        eS = GetComponent<EventSystem>();
        gRC = canvas.GetComponent<GraphicRaycaster>();
    }
	
	// Update is called once per frame
	void Update () {
        // get a single touch on the screen area
        if (Input.touchCount == 1)
        {
            // grab the touch data and store it
            Touch myTouch = Input.GetTouch(0);

            // here we set up raycasting to help avoid accidental model rotations when a touch occurs on the UI
            pED = new PointerEventData(eS);
            pED.position = myTouch.position;
            List<RaycastResult> results = new List<RaycastResult>();
            // Any UI hit under the finger blocks the rotation for this frame.
            gRC.Raycast(pED, results);

            // only rotates the model when there are no UI touches
            if (results.Count <= 0)
            {
                // if we are in AR mode do not use the camera to rotate the model, use the model's rotation
                if (!FsmVariables.GlobalVariables.GetFsmBool("IsAR").Value)
                {
                    // we are applying the force in order of up on the whole model, and right on the whole model
                    // this keeps the rotations inline with our phone's screen
                    model.transform.RotateAround(modelCenter.position, Camera.main.transform.up, -myTouch.deltaPosition.x * speedRatio);
                    model.transform.RotateAround(modelCenter.position, Camera.main.transform.right, myTouch.deltaPosition.y * speedRatio);
                }
                else
                {
                    // Turns about the model's own up axis so the AR model spins in place on the
                    // floor.
                    model.transform.RotateAround(modelCenter.position, model.transform.up, -myTouch.deltaPosition.x * speedRatio);
                }
            }
        }
    }
}
