// Stand-in for PlayMaker's FSM component (global PlayMakerFSM): its graph is editor content, which is
// not here, so it keeps the events that it was sent, in order.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    public readonly List<string> receivedEvents = new List<string>();

    public void SendEvent(string eventName) => receivedEvents.Add(eventName);
}
