/*
 * Drives the ship model scene through a ModelScene fixture. The tests tap parts, drag, toggle the
 * touch, show-all and hunt components and advance frames, then check the subtitle, label,
 * materials, hunt rows, layout sizes and clock text. Test parallelization is turned off for the
 * whole assembly because the tests write shared global state, such as the PlayMaker global
 * variables set through Host.SetGlobal.
 */
using System;
using System.Globalization;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelSceneTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test starts from its own freshly
    /// built scene.
    /// </summary>
    readonly ModelScene model = new ModelScene();

    [Fact]
    public void TapShowsThePartsNameAndDefinitionAndHighlightsIt()
    {
        // The description table holds 17 keyed parts. The piece counts further down (18 and 19)
        // are counts of rendered pieces, not of keys.
        Assert.Equal(17, Descriptions.partList.Count);
        model.Tap("KEEL");
        Assert.True(model.panel.activeSelf);
        Assert.Equal("Keel", model.subtitle.text);
        Assert.Equal(FsmVariables.GlobalVariables.GetFsmString("KEEL").Value, model.label.text);
        Assert.StartsWith("The keel is", model.label.text);
        // The label must equal the global FSM string stored under the part's key, so the text
        // comes from that global and not from a literal.
        Assert.Equal("KEEL", model.Wearing(model.highlight));
    }

    [Fact]
    public void TappingOnePartTwiceThenAnotherLeavesOnlyTheLastHighlighted()
    {
        model.Tap("BULWARK");
        model.Tap("BULWARK");
        model.Tap("GIRDER");
        Assert.Equal("GIRDER", model.Wearing(model.highlight));
        // A repeated tap on BULWARK followed by a tap on GIRDER must leave exactly one highlighted
        // piece. That accounts for 1 of the 19 pieces, leaving 18 in steel.
        Assert.Equal(18, model.PiecesWearing(model.steel));

        // Switching the touch component off and on must not break picking; the next tap still
        // highlights.
        model.touch.enabled = false;
        model.touch.enabled = true;
        model.Tap("GIRDER");
        Assert.Equal("GIRDER", model.Wearing(model.highlight));
    }

    [Fact]
    public void UnlistedStrakeGetsTheGeneralStrakeText()
    {
        // "B" has no entry of its own, so it falls back to the shared strake title and text.
        model.Tap("B");
        Assert.Equal("Strakes", model.subtitle.text);
        Assert.StartsWith("Strakes are welded rows", model.label.text);
    }

    [Fact]
    public void TapOnUiOrWhileIsModelPicksNothing()
    {
        model.Tap("KEEL");
        // The second argument of 1 gives a point the test treats as a UI hit, so the keel
        // highlight must stay.
        Host.Touch(model.ScreenPoint(model.Part("BULWARK"), 1));
        Assert.Equal("KEEL", model.Wearing(model.highlight));
        // While the IsModel global is true, taps are ignored and the previous subtitle and
        // highlight remain.
        Host.SetGlobal("IsModel", true);
        model.Tap("GIRDER");
        Assert.Equal("Keel", model.subtitle.text);
        Assert.Equal("KEEL", model.Wearing(model.highlight));
    }

    [Fact]
    public void DragTurnsTheModelAboutTheCameraAxesOrInArAboutItsOwnUp()
    {
        Vector2 between = model.camera.WorldToScreenPoint(new Vector3(-0.75f, 1, 0));
        Vector3 keel = model.Part("KEEL").transform.GetChild(0).position;
        // A 40-pixel horizontal drag is expected to turn the ship by -4 degrees about world up,
        // which is -0.1 degree per pixel.
        Host.Touch(between, new Vector2(40, 0));
        Quaternion turned = Quaternion.AngleAxis(-4, Vector3.up);
        Assert.Equal(turned.y, model.ship.transform.rotation.y, 4);
        Assert.Equal((turned * keel).z, model.Part("KEEL").transform.GetChild(0).position.z, 4);

        // A vertical drag tilts the ship, so its up vector no longer points straight up.
        Host.Touch(between, new Vector2(0, 30));
        Vector3 up = model.ship.transform.up;
        Assert.NotEqual(1, up.y, 3);
        // In AR, a horizontal drag still changes the rotation, but the up vector's z stays put, so
        // the turn is about the ship's own up axis.
        Host.SetGlobal("IsAR", true);
        Quaternion before = model.ship.transform.rotation;
        Host.Touch(between, new Vector2(40, 0));
        Assert.NotEqual(before.w, model.ship.transform.rotation.w, 4);
        Assert.Equal(up.z, model.ship.transform.up.z, 4);
    }

    [Fact]
    public void DragOnUiLeavesTheModel()
    {
        model.Tap("KEEL");
        Host.Touch(model.ScreenPoint(model.Part("BULWARK"), 1), new Vector2(40, 20));
        // A rotation w of 1 means the ship is still unrotated, so a drag that begins on UI must
        // not turn it.
        Assert.Equal(1, model.ship.transform.rotation.w, 6);
    }

    [Fact]
    public void ShowAllHighlightsEveryPieceAndPutsTheMaterialsBack()
    {
        model.Tap("KEEL");
        model.showAll.enabled = true;
        // Show-all highlights all 19 pieces, and switching it off restores each piece's previous
        // material.
        Assert.Equal(19, model.PiecesWearing(model.highlight));
        model.showAll.enabled = false;
        Assert.Equal("KEEL", model.Wearing(model.highlight));
        Assert.Equal(18, model.PiecesWearing(model.steel));
    }

    [Fact]
    public void HuntListsTheShuffledPartsAndAFindMovesToTheNext()
    {
        model.StartHunt();
        string[] order = model.hunt.partList.ToArray();
        // The hunt order is a permutation of the description keys, and the rows show their
        // formatted names in that order.
        Assert.Equal(Descriptions.partList.Keys.OrderBy(k => k), order.OrderBy(k => k));
        Assert.Equal(string.Join(", ", order.Select(k => Descriptions.partList[k].formattedName)), model.RowTexts(model.huntRows));
        Assert.Equal(Color.white, model.HuntRow(0).color);
        Assert.Equal(Descriptions.partList[order[0]].formattedName, model.subtitle.text);

        model.Tap(order[0]);
        // A correct find marks the part as correct, turns its row green, whitens the next row and
        // moves the subtitle to the next target.
        Assert.Equal(model.correct, model.MaterialOf(order[0]));
        Assert.Equal(Color.green, model.HuntRow(0).color);
        Assert.Equal(Color.white, model.HuntRow(1).color);
        Assert.Equal(Descriptions.partList[order[1]].formattedName, model.subtitle.text);

        // Re-enabling the hunt builds a new order, and the first find in it marks row 0 green
        // again.
        model.hunt.enabled = false;
        model.hunt.enabled = true;
        model.Tap(model.hunt.partList[0]);
        Assert.Equal(Color.green, model.HuntRow(0).color);
    }

    [Fact]
    public void HuntWrongPicksFoundPartsCompletionAndSwitchingOff()
    {
        model.StartHunt();
        string[] order = model.hunt.partList.ToArray();
        // A wrong pick shows the incorrect material until the next tap, which puts it back to
        // steel.
        model.Tap(order[1]);
        model.Tap(order[1]);
        Assert.Equal(model.incorrect, model.MaterialOf(order[1]));
        model.Tap(order[0]);
        Assert.Equal(model.steel, model.MaterialOf(order[1]));
        model.Tap(order[2]);
        model.Tap(order[0]);
        Assert.Equal(model.correct, model.MaterialOf(order[0]));
        Assert.Equal(model.steel, model.MaterialOf(order[2]));

        // Tapping the unlisted "B" during the hunt is not a find, so it stays steel. After the
        // rest are found, 18 pieces show the correct material.
        model.Tap("B");
        foreach (string key in order.Skip(1))
            model.Tap(key);
        Assert.Equal("COMPLETE!", model.subtitle.text);
        Assert.Equal(18, model.PiecesWearing(model.correct));
        Assert.Equal(model.steel, model.MaterialOf("B"));

        // Switching the hunt off returns all 19 pieces to steel and removes every row.
        model.hunt.enabled = false;
        Assert.Equal(19, model.PiecesWearing(model.steel));
        Assert.Equal(0, model.huntRows.childCount);
    }

    [Fact]
    public void HuntListShowsOneRowAPartPlacedByRow()
    {
        model.StartHunt();
        model.huntList.SetActive(true);
        Assert.Equal(string.Join(", ", model.hunt.fullScrambledList), model.RowTexts(model.listRows));
        RectTransform second = (RectTransform)model.listRows.GetChild(1);
        Assert.Equal(new Vector2(355, -85), second.anchoredPosition);
    }

    [Fact]
    public void TitleTabsSizeFromTheirTextsAndThePanelSitsBesideThem()
    {
        model.subtitle.text = "Keel";
        Host.Frames(1);
        // Tab widths are 40 plus 20 per character, and the bottom tab adds a further 80. For
        // "Keel" that gives 40 + 80 + 4 * 20 = 200.
        Assert.Equal(40 + 9 * 20, model.tabTop.sizeDelta.x);
        Assert.Equal(40 + 80 + 4 * 20, model.tabBottom.sizeDelta.x);
        RectTransform panel = (RectTransform)model.panel.transform;
        Assert.Equal(new Vector2(440, 10), panel.offsetMin);
        Assert.Equal(new Vector2(1070, 190), panel.offsetMax);

        model.subtitle.text = "";
        Host.Frames(1);
        Assert.Equal(40, model.tabBottom.sizeDelta.x);
        // With an empty subtitle the bottom tab shrinks from 200 to 40, and the panel's left edge
        // moves from 440 to 280, the same 160 units.
        Assert.Equal(new Vector2(280, 10), panel.offsetMin);
    }

    [Fact]
    public void LongLabelWaitsScrollsAndStartsOverWhileAShortOneStays()
    {
        model.Tap("KEEL");
        // With 0.5 second frames, a 98-character label stays at 0 for three frames, then steps 100
        // left per frame. It reaches -1200 after twelve steps, and the next frame returns it to 0.
        model.label.text = new string('x', 98);
        Host.Frames(3, 0.5f);
        Assert.Equal(0, model.label.rectTransform.anchoredPosition.x);
        Host.Frames(1, 0.5f);
        Assert.Equal(-100, model.label.rectTransform.anchoredPosition.x);
        Host.Frames(11, 0.5f);
        Assert.Equal(-12 * 100, model.label.rectTransform.anchoredPosition.x);
        Host.Frames(1, 0.5f);
        Assert.Equal(0, model.label.rectTransform.anchoredPosition.x);

        // A short label never scrolls.
        model.label.text = "Keel";
        Host.Frames(6, 0.5f);
        Assert.Equal(0, model.label.rectTransform.anchoredPosition.x);
    }

    [Fact]
    public void ContentHeightGrowsWithItsChildren()
    {
        Host.Box("Button3", model.content, default, default);
        Host.Frames(1);
        // After one frame the content height must come to 500, written as 100 + 4 * 100.
        Assert.Equal(100 + 4 * 100, model.content.sizeDelta.y);
    }

    [Fact]
    public void ChildWidthComesFromTheDesignWidth() => Assert.Equal(240 - 20, model.button.sizeDelta.x);

    [Fact]
    public void ClockShowsDayAndTime()
    {
        // The clock is parsed with the current culture's day and 12-hour formats. The 1.5-minute
        // window lets the minute change between the display and this check.
        DateTime shown = DateTime.ParseExact(model.clock.text, "ddd h:mm tt", CultureInfo.CurrentCulture);
        Assert.Equal(DateTime.Now.DayOfWeek, shown.DayOfWeek);
        Assert.InRange((DateTime.Now.TimeOfDay - shown.TimeOfDay).TotalMinutes, 0, 1.5);
    }
}
