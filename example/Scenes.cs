/*
 * Builds the example's two scenes and the helpers that drive them. Host wraps the player loop:
 * Frames runs a count of frames, Touch holds one touch for exactly one frame, and Child, Box and
 * Label create objects. ModelScene and ARScene each clear the loop and build everything beneath an
 * inactive root. They then wire the scripts' fields, activate the root so OnEnable runs with the
 * fields set, and run one frame so Start has run. Their read-back helpers give Program the
 * materials, rows and texts to print. The PlayMaker global bools outlive a scene, so ModelScene
 * resets the three it uses.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;

/// <summary>
/// Unity's part: builds the app's scenes from its scripts, with their fields set as the inspector
/// would, and feeds them frames and touches. Objects are built under an inactive root, which is
/// switched on last, so that OnEnable sees the fields.
/// </summary>
public static class Host
{
    /// <summary>
    /// Frame length in seconds used by Frames by default and always by Touch.
    /// </summary>
    public const float Step = 0.02f;

    public static void Frames(int count, float deltaTime = Step)
    {
        for (int i = 0; i < count; i++)
            PlayerLoop.Frame(deltaTime);
    }

    /// <summary>One frame with one finger down at the point, moved by delta since the last frame.</summary>
    public static void Touch(Vector2 position, Vector2 delta = default)
    {
        // The touch lives for this one frame only, so the next frame sees the finger lifted;
        // ModelScene.Tap runs that second frame itself.
        Input.touches = new[] { new Touch { position = position, deltaPosition = delta } };
        PlayerLoop.Frame(Step);
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// GetFsmBool gives null for a name absent from the globals JSON, so an unknown name throws
    /// here.
    /// </summary>
    public static void SetGlobal(string name, bool value) => FsmVariables.GlobalVariables.GetFsmBool(name).Value = value;

    public static GameObject Child(string name, Transform parent, Vector3 at, params Type[] components)
    {
        // A RectTransform must go to the constructor, which picks the transform type from it.
        // Every other component is added only after parenting and positioning, so under an
        // inactive parent it gets Awake but no OnEnable yet.
        GameObject child = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
        child.transform.SetParent(parent);
        child.transform.localPosition = at;
        foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            child.AddComponent(type);
        return child;
    }

    public static RectTransform Box(string name, Transform parent, Vector2 at, Vector2 size, params Type[] components)
    {
        // sizeDelta is set after the components are added; under an inactive root none of them has
        // been enabled yet, so none has seen the size.
        RectTransform box = (RectTransform)Child(name, parent, at, components.Prepend(typeof(RectTransform)).ToArray()).transform;
        box.sizeDelta = size;
        return box;
    }

    public static Text Label(string name, Transform parent, Vector2 at, Vector2 size) =>
        Box(name, parent, at, size, typeof(Text)).GetComponent<Text>();
}

/// <summary>
/// The model scene: the ship in front of the camera, the touch scripts on the EventSystem object,
/// and the canvas with the title tabs, the definition panel, the hunt's rows, a clock and a menu.
/// </summary>
public class ModelScene
{
    // ship / section / part named by its key / piece; "B" is a strake with no entry of its own
    public static readonly string[][] Sections =
    {
        new[] { "Shell", "KEEL", "A", "B", "C", "G", "SEAM", "BUTT" },
        new[] { "Deck", "DECK_BEAM", "DECK_STRINGERS", "DECK_PLATING", "STANCHION", "BULWARK" },
        new[] { "Framing", "FLOOR", "GIRDER", "LONGITUDINAL", "INNER_BOTTOM_PLATING", "TRANSVERSE_FRAME", "BULKHEAD" },
    };

    /// <summary>
    /// The scene's pieces are tested against these four materials by reference in Wearing,
    /// MaterialOf and PiecesWearing.
    /// </summary>
    public readonly Material steel = new Material { name = "Steel" };
    public readonly Material highlight = new Material { name = "Highlight" };
    public readonly Material correct = new Material { name = "Correct" };
    public readonly Material incorrect = new Material { name = "Incorrect" };
    public readonly Camera camera;
    public readonly GameObject ship, panel, huntList;
    public readonly ModelTouchInteraction touch;
    public readonly ModelManipulation3D manipulation;
    public readonly ScavengerHuntTouch hunt;
    public readonly HighlightChildrenOnEnable showAll;
    public readonly Text title, subtitle, label, clock;
    public readonly RectTransform tabTop, tabBottom, content, button;
    public readonly Transform huntRows, listRows;

    public ModelScene()
    {
        // Clear drops the objects of any earlier scene so they get no frames. Globals survive it,
        // hence the three resets.
        PlayerLoop.Clear();
        Host.SetGlobal("IsModel", false);
        Host.SetGlobal("IsAR", false);
        Host.SetGlobal("SubtitleOn", false);
        Transform root = new GameObject("ModelScene").transform;
        // While the root is off, each AddComponent below sends Awake only; every OnEnable waits
        // for the root's activation at the end.
        root.gameObject.SetActive(false);

        camera = Host.Child("Main Camera", root, new Vector3(0, 0, -10), typeof(Camera)).GetComponent<Camera>();
        GameObject eventSystem = Host.Child("EventSystem", root, default, typeof(EventSystem), typeof(ModelTouchInteraction), typeof(ModelManipulation3D), typeof(ScavengerHuntTouch));

        // the row prefab is an asset, kept outside the canvas
        Transform prefabs = Host.Child("Prefabs", root, default).transform;
        // Rows are copied from this template; being under an inactive parent keeps the template
        // out of frames and raycasts. The row itself stays active, so its copies under an active
        // parent are active.
        prefabs.gameObject.SetActive(false);
        GameObject row = Host.Box("Row", prefabs, default, new Vector2(200, 40)).gameObject;
        Host.Label("Name", row.transform, default, new Vector2(200, 40)).color = new Color(0.5f, 0.5f, 0.5f);

        // the canvas's units are screen pixels
        Canvas canvas = Host.Box("Canvas", root, default, new Vector2(Screen.width, Screen.height), typeof(Canvas), typeof(GraphicRaycaster)).GetComponent<Canvas>();
        // The title bar is centred at y 1720. The panel inside it ends up centred at (535, 1820),
        // 1070 by 180, covering x 0 to 1070 and y 1730 to 1910.
        RectTransform titleBar = Host.Box("TitleBar", canvas.transform, new Vector2(0, 1720), new Vector2(1080, 200), typeof(TitleLength), typeof(AdjustPanel));
        title = Host.Label("Title", titleBar, new Vector2(150, 140), new Vector2(0, 50));
        title.text = "Ship Hull";
        subtitle = Host.Label("Subtitle", titleBar, new Vector2(150, 80), new Vector2(0, 50));
        // The tabs share the title's and subtitle's positions and start with width 0.
        tabTop = Host.Box("TabTop", titleBar, new Vector2(150, 140), new Vector2(0, 60));
        tabBottom = Host.Box("TabBottom", titleBar, new Vector2(150, 80), new Vector2(0, 60));
        RectTransform panelBox = Host.Box("DefinitionPanel", titleBar, new Vector2(535, 100), new Vector2(1070, 180));
        panel = panelBox.gameObject;
        panel.SetActive(false);
        label = Host.Label("Definition", panelBox, default, new Vector2(1040, 180));
        clock = Host.Label("Clock", titleBar, new Vector2(1000, 170), new Vector2(150, 40));
        // Both row parents have zero size and the same position; one takes the hunt's rows, the
        // other the list's.
        huntRows = Host.Box("HuntRows", canvas.transform, new Vector2(-255, 1600), default);
        huntList = Host.Box("HuntList", canvas.transform, default, default, typeof(ScavengerHuntList)).gameObject;
        // Off until Program shows it, so ScavengerHuntList gets OnEnable only then.
        huntList.SetActive(false);
        listRows = Host.Box("ListRows", huntList.transform, new Vector2(-255, 1600), default);
        // The menu starts 0 high with three buttons 90 high, placed 100 apart downward.
        content = Host.Box("Menu", canvas.transform, new Vector2(900, 300), new Vector2(300, 0), typeof(ContentScaler), typeof(ChildScaler));
        for (int i = 0; i < 3; i++)
            Host.Box("Button" + i, content, new Vector2(0, -100 * i), new Vector2(0, 90));
        button = (RectTransform)content.GetChild(0);

        // the ship: parts on a grid facing the camera, the bulwark with a second piece on top
        ship = Host.Child("Ship", root, default, typeof(HighlightChildrenOnEnable));
        // Slot number places each part on a four-column grid: x = -1.5 + 1.5 × (slot % 4), y = 4 −
        // 2 × (slot / 4). For example, BULWARK is slot 11, giving (3, 0). With 18 parts the rows
        // run from y 4 to −4, and the 0.4-radius spheres leave gaps between pieces.
        int slot = 0;
        foreach (string[] section in Sections)
        {
            Transform sectionObject = Host.Child(section[0], ship.transform, default).transform;
            foreach (string key in section.Skip(1))
            {
                Transform part = Host.Child(key, sectionObject, default).transform;
                Piece(part, new Vector3(-1.5f + 1.5f * (slot % 4), 4 - 2 * (slot / 4), 0));
                // The second bulwark piece at (3, 5.2) projects onto the definition panel's screen
                // area.
                if (key == "BULWARK")
                    Piece(part, new Vector3(0, 5.2f, 0));
                slot++;
            }
        }
        Host.Child("Descriptions", root, default, typeof(Descriptions));

        touch = eventSystem.GetComponent<ModelTouchInteraction>();
        touch.debugText = label;
        touch.subTitleText = subtitle;
        touch.highlightMaterial = highlight;
        touch.canvas = canvas;
        touch.panel = panel;

        manipulation = eventSystem.GetComponent<ModelManipulation3D>();
        manipulation.model = ship;
        manipulation.modelCenter = ship.transform;
        manipulation.speedRatio = 0.1f;
        manipulation.canvas = canvas;

        hunt = eventSystem.GetComponent<ScavengerHuntTouch>();
        // Disabled while the root is still off, so activation skips its OnEnable; StartHunt
        // enables it later.
        hunt.enabled = false;
        // The hunt writes to the subtitle, not to the definition label that touch uses.
        hunt.debugText = subtitle;
        hunt.canvas = canvas;
        hunt.correctMaterial = correct;
        hunt.incorrectMaterial = incorrect;
        hunt.ship = ship;
        hunt.listParent = huntRows;
        hunt.prefab = row;
        hunt.spacing = 10;
        hunt.prefabHeight = 50;

        ScavengerHuntList list = huntList.GetComponent<ScavengerHuntList>();
        list.listParent = listRows;
        list.prefab = row;
        // The list is given the object that carries ScavengerHuntTouch.
        list.scriptHolder = eventSystem;
        list.spacing = 10;
        list.prefabHeight = 50;

        TitleLength titleLength = titleBar.GetComponent<TitleLength>();
        titleLength.textTitle = title;
        titleLength.textSubtitle = subtitle;
        titleLength.tabTop = tabTop.gameObject;
        titleLength.tabBottom = tabBottom.gameObject;
        titleLength.tabWidth = 40;
        titleLength.tabWidth2 = 40;
        titleLength.multiplier = 20;

        AdjustPanel adjustPanel = titleBar.GetComponent<AdjustPanel>();
        adjustPanel.titleParent = titleBar.gameObject;
        adjustPanel.panel = panel;
        adjustPanel.pad = 20;

        SlidingText sliding = label.gameObject.AddComponent<SlidingText>();
        sliding.myText = label;
        sliding.parentPanel = panel;
        sliding.holdtime = 1;
        sliding.scrollSpeed = 200;
        sliding.charWidth = 12;

        clock.gameObject.AddComponent<GetTimeDateMonthDay>().timeText = clock;
        content.GetComponent<ContentScaler>().contentHolder = content.gameObject;
        content.GetComponent<ContentScaler>().childSize = 100;
        ChildScaler childScaler = content.GetComponent<ChildScaler>();
        childScaler.contentChild = button.gameObject;
        childScaler.paddingMultiplier = 2;
        childScaler.testScreenSize = 1000;

        showAll = ship.GetComponent<HighlightChildrenOnEnable>();
        showAll.highlightMaterial = highlight;
        // Disabled before activation, like the hunt, so its OnEnable runs only when Program
        // switches it on.
        showAll.enabled = false;

        // Activation sends OnEnable to every behaviour now active and enabled, which leaves out
        // hunt, showAll, the row template and all under the hidden panel and hunt list. The frame
        // then sends Start, FixedUpdate and Update.
        root.gameObject.SetActive(true);
        Host.Frames(1);
    }

    /// <summary>
    /// Each piece carries the renderer and collider one level below its part. This is why Wearing
    /// reports r.transform.parent's name.
    /// </summary>
    void Piece(Transform part, Vector3 at)
    {
        GameObject piece = Host.Child("Plate", part, at, typeof(Renderer), typeof(SphereCollider));
        piece.GetComponent<Renderer>().material = steel;
        piece.GetComponent<SphereCollider>().radius = 0.4f;
    }

    /// <summary>
    /// Searches the whole ship depth-first and takes the first transform with the name. A key that
    /// names nothing throws from First.
    /// </summary>
    public GameObject Part(string key) => ship.GetComponentsInChildren<Transform>().First(t => t.name == key).gameObject;

    public Vector2 ScreenPoint(GameObject part, int piece = 0) => camera.WorldToScreenPoint(part.transform.GetChild(piece).position);

    /// <summary>A tap on the part's first piece: one frame with the finger down, one after.</summary>
    public void Tap(string key)
    {
        // Down in one frame and lifted in the next.
        Host.Touch(ScreenPoint(Part(key)));
        Host.Frames(1);
    }

    /// <summary>The names of the parts any of whose pieces wears the material.</summary>
    public string Wearing(Material material) => string.Join(" ", ship.GetComponentsInChildren<Renderer>()
        .Where(r => r.material == material).Select(r => r.transform.parent.name).Distinct());

    public Material MaterialOf(string key) => Part(key).GetComponentInChildren<Renderer>().material;

    /// <summary>
    /// Throws if the hunt has made fewer than index + 1 rows.
    /// </summary>
    public Text HuntRow(int index) => huntRows.GetChild(index).GetComponentInChildren<Text>();

    public int PiecesWearing(Material material) => ship.GetComponentsInChildren<Renderer>().Count(r => r.material == material);

    /// <summary>The hunt played as the scene's FSMs start it: part taps off, the target named.</summary>
    public void StartHunt()
    {
        // Touch goes off and SubtitleOn is set before the hunt is enabled, because enabling sends
        // the hunt's OnEnable at once. The frame then gives it Start and Update.
        touch.enabled = false;
        Host.SetGlobal("SubtitleOn", true);
        hunt.enabled = true;
        Host.Frames(1);
    }

    /// <summary>
    /// Enumerating a Transform yields its children, hence Cast.
    /// </summary>
    public string RowTexts(Transform rows) => string.Join(", ", rows.Cast<Transform>().Select(r => r.GetComponentInChildren<Text>().text));
}

/// <summary>
/// The AR tutorial scene: the session origin with its camera looking down at a detected floor, the
/// placement cursor and the tutorial with its text.
/// </summary>
public class ARScene
{
    public readonly GameObject origin, cursor;
    public readonly Camera camera;
    public readonly ARPlane floor;
    public readonly TutorialFSM tutorial;
    public readonly Text info;

    public ARScene()
    {
        // With the model scene cleared, Camera.main finds the AR camera, the only camera left.
        PlayerLoop.Clear();
        Transform root = new GameObject("ARScene").transform;
        root.gameObject.SetActive(false);
        origin = Host.Child("AR Session Origin", root, default, typeof(ARSessionOrigin), typeof(ARPlaneManager), typeof(ARPointCloudManager));
        camera = Host.Child("AR Camera", origin.transform, new Vector3(0.3f, 1.5f, 0.2f), typeof(Camera)).GetComponent<Camera>();
        // A 90° turn about x sends forward (0, 0, 1) to (0, −1, 0). The camera at (0.3, 1.5, 0.2)
        // therefore looks straight down at the floor.
        camera.transform.localRotation = Quaternion.AngleAxis(90, Vector3.right);
        floor = Host.Child("Floor", origin.transform, default, typeof(ARPlane)).GetComponent<ARPlane>();
        // The 2 by 2 floor at the origin covers |x| ≤ 1 and |z| ≤ 1, so the screen centre's ray
        // meets it at (0.3, 0, 0.2), inside its bounds.
        floor.size = new Vector2(2, 2);
        // The cursor starts 5 units below the floor, clear of any hit point.
        cursor = Host.Child("Cursor", root, new Vector3(0, -5, 0), typeof(ARFPlacementIndication));
        cursor.GetComponent<ARFPlacementIndication>().m_HitTransform = cursor.transform;
        Transform canvas = Host.Box("Canvas", root, default, default, typeof(Canvas)).transform;
        info = Host.Label("Info", canvas, new Vector2(540, 300), new Vector2(1000, 400));
        tutorial = Host.Child("Tutorial", root, default, typeof(TutorialFSM)).GetComponent<TutorialFSM>();
        tutorial.sessionOrigin = origin;
        tutorial.cursor = cursor;
        tutorial.info = info;
        root.gameObject.SetActive(true);
        Host.Frames(1);
    }

    /// <summary>A tap on the full-screen button, then the frames that show the next step.</summary>
    public void Tap()
    {
        // Calls the tutorial's step directly rather than raycasting a button; two frames follow so
        // Start and Update have run on the new step.
        tutorial.NextState();
        Host.Frames(2);
    }

    /// <summary>
    /// Only the first five words of the info text are shown, followed by " ...".
    /// </summary>
    public string Shows() =>
        $"\"{string.Join(" ", info.text.Split(' ').Take(5))} ...\"; point clouds {On(origin.GetComponent<ARPointCloudManager>().enabled)}, " +
        $"planes {On(origin.GetComponent<ARPlaneManager>().enabled)}, cursor {On(cursor.activeSelf)}";

    static string On(bool on) => on ? "on" : "off";
}
