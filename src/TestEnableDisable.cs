/*
 * Logs a message whenever the object is enabled or disabled.
 */
using UnityEngine;

public class TestEnableDisable : MonoBehaviour {

    void OnEnable()
    {
        Debug.Log("enabled");
    }

    void OnDisable()
    {
        Debug.Log("disabled");
    }
}
