/*
 * Relays a named event to every PlayMakerFSM listed in fsms; Reset fills that list with this
 * object's FSMs.
 */
using UnityEngine;

[AddComponentMenu("PlayMaker/Misc/RPC Proxy")]
public class PlayMakerRPCProxy : MonoBehaviour
{
    public PlayMakerFSM[] fsms;

    public void Reset()
    {
        fsms = GetComponents<PlayMakerFSM>();
    }

    public void ForwardEvent(string eventName)
    {
        foreach (PlayMakerFSM fsm in fsms)
        {
            fsm.SendEvent(eventName);
        }
    }
}
