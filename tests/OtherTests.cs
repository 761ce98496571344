/*
 * Tests the AR scene's tutorial and placement cursor through an ARScene fixture rebuilt for each
 * test, plus three standalone helpers: the list Shuffle extension, the RPC proxy that forwards an
 * event to its FSMs, and the enable/disable logger. The cursor tests activate the cursor, run a
 * frame, then move the floor or camera or add an ARPlane and check where the cursor lands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.XR.ARFoundation;
using Xunit;

public class ARSceneTests
{
    readonly ARScene ar = new ARScene();

    [Fact]
    public void TutorialStepsThroughItsFeaturesAndStopsAtTheLast()
    {
        Assert.StartsWith("Welcome", ar.info.text);
        // Shows summarizes the info text's opening words and whether point clouds, planes and
        // cursor are visible.
        Assert.Equal("\"Welcome to the AR on ...\"; point clouds off, planes off, cursor off", ar.Shows());
        ar.Tap();
        ar.Tap();
        Assert.Equal("\"Each camera frame, the software ...\"; point clouds on, planes off, cursor off", ar.Shows());
        ar.Tap();
        Assert.Equal("\"By analyzing the locations of ...\"; point clouds on, planes on, cursor off", ar.Shows());
        ar.Tap();
        ar.Tap();
        ar.Tap();
        Assert.Equal("\"If we want to place ...\"; point clouds on, planes on, cursor on", ar.Shows());
    }

    /// <summary>
    /// The cursor is placed only while its object is active and a frame runs.
    /// </summary>
    void RunCursor()
    {
        ar.cursor.SetActive(true);
        Host.Frames(1);
    }

    [Fact]
    public void CursorLandsWhereTheScreenCentreMeetsThePlane()
    {
        RunCursor();
        Assert.Equal("(0.30, 0.00, 0.20)", ar.cursor.transform.position.ToString());
        // Moving the floor sideways leaves the hit unchanged, while moving the camera to (0.5,
        // 1.5, 0.4) moves the cursor to (0.5, 0, 0.4), directly beneath it.
        ar.floor.transform.localPosition = new Vector3(5, 0, 0);
        ar.camera.transform.localPosition = new Vector3(0.5f, 1.5f, 0.4f);
        Host.Frames(1);
        Assert.Equal("(0.50, 0.00, 0.40)", ar.cursor.transform.position.ToString());
    }

    [Fact]
    public void CursorPrefersAHitWithinAPlaneAndStaysWithNoHit()
    {
        // The 1 by 1 table at x 5 is not under the screen centre, so the floor hit at y 0 wins.
        GameObject table = Host.Child("Table", ar.origin.transform, new Vector3(5, 1, 0), typeof(ARPlane));
        table.GetComponent<ARPlane>().size = new Vector2(1, 1);
        RunCursor();
        Assert.Equal(0, ar.cursor.transform.position.y);

        // With no plane active, the cursor keeps its last position.
        ar.floor.gameObject.SetActive(false);
        table.SetActive(false);
        ar.camera.transform.localPosition = new Vector3(3, 1.5f, 0);
        Host.Frames(1);
        Assert.Equal("(0.30, 0.00, 0.20)", ar.cursor.transform.position.ToString());
    }
}

public class ScriptTests
{
    [Fact]
    public void ShuffleIsAPermutationAndLeavesOneItemAlone()
    {
        List<int> items = Enumerable.Range(0, 50).ToList();
        // With 50 items, an unchanged order would be vanishingly unlikely, so the inequality check
        // is stable.
        items.Shuffle();
        Assert.Equal(Enumerable.Range(0, 50), items.OrderBy(i => i));
        Assert.NotEqual(Enumerable.Range(0, 50), items);
        List<string> one = new List<string> { "KEEL" };
        one.Shuffle();
        Assert.Equal(new[] { "KEEL" }, one);
    }

    [Fact]
    public void ProxyForwardsTheEventToEveryFsmOnItsObject()
    {
        PlayerLoop.Clear();
        GameObject holder = Host.Child("Proxy", null, default, typeof(PlayMakerFSM), typeof(PlayMakerFSM), typeof(PlayMakerRPCProxy));
        PlayMakerRPCProxy proxy = holder.GetComponent<PlayMakerRPCProxy>();
        // After Reset the proxy holds both FSMs on its object, and each receives ShowModel exactly
        // once.
        proxy.Reset();
        proxy.ForwardEvent("ShowModel");
        Assert.All(holder.GetComponents<PlayMakerFSM>(), fsm => Assert.Equal(new[] { "ShowModel" }, fsm.receivedEvents));
        Assert.Equal(2, proxy.fsms.Length);
    }

    [Fact]
    public void EnableDisableIsLogged()
    {
        PlayerLoop.Clear();
        GameObject logged = Host.Child("Logged", null, default, typeof(TestEnableDisable));
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        logged.SetActive(false);
        logged.SetActive(true);
        Console.SetOut(console);
        // Carriage returns are removed so the check holds with either line ending.
        Assert.Equal("disabled\nenabled\n", log.ToString().Replace("\r", ""));
    }
}
