/*
 * Runs the app's scripts section by section and prints what they leave behind. The model-scene
 * sections are the taps, a drag, show-all, the scavenger hunt, the title tabs, the scrolling label
 * and the menu sizing; after them come the AR tutorial, event forwarding and an enable/disable
 * pair. All model sections share one ModelScene, so each starts from whatever state the one before
 * it left, and their order matters. Every input goes through Host.Touch, ModelScene.Tap or
 * Host.Frames, which run whole frames. The prints only read fields afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

ModelScene model = new ModelScene();
Console.WriteLine("== Tap a part");
// DECK_BEAM twice in a row puts the second tap on the part that the first tap chose; "B" checks
// the case that the Sections note describes.
foreach (string key in new[] { "KEEL", "DECK_BEAM", "DECK_BEAM", "B" })
{
    model.Tap(key);
    Console.WriteLine($"tap {key}: panel {(model.panel.activeSelf ? "open" : "closed")}, \"{model.subtitle.text}\": {model.label.text}");
    Console.WriteLine($"  highlighted: {model.Wearing(model.highlight)}");
}
// Piece 1 of BULWARK sits at world (3, 5.2, 0), with the camera 10 units back and a 60° view. It
// projects to about (1039, 1825) on the 1080×1920 screen. That point is inside the Definition
// label's rect (x 15 to 1055, y 1730 to 1910) and on the piece's sphere.
Host.Touch(model.ScreenPoint(model.Part("BULWARK"), 1));
Console.WriteLine($"tap on the definition panel, over the bulwark: \"{model.subtitle.text}\", highlighted: {model.Wearing(model.highlight)}");

Console.WriteLine("== Turn the model");
Vector2 between = model.camera.WorldToScreenPoint(new Vector3(-0.75f, 1, 0));
Host.Touch(between, new Vector2(40, 20));
Console.WriteLine($"drag (40, 20): rotation {model.ship.transform.rotation}, keel at {model.Part("KEEL").transform.GetChild(0).position}");
// The same drag is repeated with the IsAR global on; the global is switched back off so the later
// sections run without it.
Host.SetGlobal("IsAR", true);
Host.Touch(between, new Vector2(40, 20));
Console.WriteLine($"drag (40, 20) in AR: rotation {model.ship.transform.rotation}, up {model.ship.transform.up}");
Host.SetGlobal("IsAR", false);

Console.WriteLine("== Show all");
// Setting enabled sends OnEnable or OnDisable at once, so the counts are read without running a
// frame.
model.showAll.enabled = true;
Console.WriteLine($"on: {model.PiecesWearing(model.highlight)} pieces highlighted");
model.showAll.enabled = false;
Console.WriteLine($"off: highlighted again only: {model.Wearing(model.highlight)}");

Console.WriteLine("== Scavenger hunt");
model.StartHunt();
model.huntList.SetActive(true);
Console.WriteLine($"hunt list: {model.RowTexts(model.listRows)}");
model.huntList.SetActive(false);
// The target order is copied so the taps below follow the list as it stood when the hunt began.
List<string> order = new List<string>(model.hunt.partList);
Console.WriteLine($"rows: {model.RowTexts(model.huntRows)}");
Console.WriteLine($"first row {model.HuntRow(0).color}, second {model.HuntRow(1).color}; find: \"{model.subtitle.text}\"");
model.Tap(order[1]);
Console.WriteLine($"wrong pick {order[1]}: wears {model.MaterialOf(order[1]).name}");
model.Tap(order[0]);
Console.WriteLine($"found {order[0]}: wears {model.MaterialOf(order[0]).name}; {order[1]} back to {model.MaterialOf(order[1]).name}");
Console.WriteLine($"  row 1 {model.HuntRow(0).color}, row 2 {model.HuntRow(1).color}; find: \"{model.subtitle.text}\"");
model.Tap(order[1]);
model.Tap(order[0]);
Console.WriteLine($"found {order[1]}, then {order[0]} again: it still wears {model.MaterialOf(order[0]).name}");
foreach (string key in order.Skip(2))
    model.Tap(key);
Console.WriteLine($"all found: \"{model.subtitle.text}\", parts in green: {model.PiecesWearing(model.correct)} pieces");
// StartHunt disabled touch, so touch is switched back on here. The SubtitleOn global stays true
// for the rest of the run.
model.hunt.enabled = false;
Console.WriteLine($"hunt off: {model.PiecesWearing(model.steel)} pieces in steel, {model.huntRows.childCount} rows");
model.touch.enabled = true;

Console.WriteLine("== Title tabs and panel");
foreach (string sub in new[] { "Keel", "" })
{
    // The subtitle is set directly, and one frame lets the title bar's scripts react; the empty
    // string covers the case with no subtitle.
    model.subtitle.text = sub;
    Host.Frames(1);
    Console.WriteLine($"\"{model.title.text}\" / \"{sub}\": tabs {model.tabTop.sizeDelta.x} and {model.tabBottom.sizeDelta.x}, panel offsetMin {((RectTransform)model.panel.transform).offsetMin}");
}

Console.WriteLine("== Scrolling label");
model.Tap("FLOOR");
// 24 frames of half a second each cover 12 seconds of the label's movement, with its x printed
// once per frame.
for (int i = 0; i < 24; i++)
{
    Host.Frames(1, 0.5f);
    Console.Write($"{model.label.rectTransform.anchoredPosition.x} ");
}
Console.WriteLine();

Console.WriteLine("== Content, child width, clock");
Console.WriteLine($"content height {model.content.sizeDelta.y} for {model.content.childCount} children, child width {model.button.sizeDelta.x}, clock \"{model.clock.text}\"");

Console.WriteLine("== AR tutorial");
// The ARScene constructor clears the player loop, so the model scene gets no more frames from here
// on.
ARScene ar = new ARScene();
Console.WriteLine($"start: {ar.Shows()}");
for (int i = 1; i <= 6; i++)
{
    ar.Tap();
    Console.WriteLine($"tap {i}: {ar.Shows()}");
}
Host.Frames(2);
Console.WriteLine($"cursor at {ar.cursor.transform.position} under the camera at {ar.camera.transform.position}");

Console.WriteLine("== Event forwarding");
// With a null parent the object is built active, so each component gets Awake and OnEnable as it
// is added. Reset is called by hand because the player loop never sends it.
PlayMakerRPCProxy proxy = Host.Child("Proxy", null, default, typeof(PlayMakerFSM), typeof(PlayMakerFSM), typeof(PlayMakerRPCProxy)).GetComponent<PlayMakerRPCProxy>();
proxy.Reset();
proxy.ForwardEvent("ShowModel");
Console.WriteLine(string.Join("; ", proxy.fsms.Select((fsm, i) => $"FSM {i + 1} received {string.Join(", ", fsm.receivedEvents)}")));

Console.WriteLine("== Enable/disable log");
GameObject logged = Host.Child("Logged", null, default, typeof(TestEnableDisable));
// OnEnable already ran once when the component was added; these two calls add one OnDisable and
// one OnEnable.
logged.SetActive(false);
logged.SetActive(true);
