/*
 * Builds in code what the game's scene would hold for a course, lets the host click UIScript
 * handlers, and steps frames. The constructor makes the robot with a child model per pose and a
 * feet hitbox, then the HUD texts, the canvas buttons and the camera, then the course pieces, and
 * runs one Frame.Step. Scripts receive their objects by reflection into fields named after the
 * pose, colour and action strings, so those arrays must match the script field names. Shown and
 * Click share the buttons map, whose keys are also the handler method names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds from a course what the game's scene would hold, wires the scripts as the
/// scene would, runs the first frame, and clicks buttons as their onClick would.
/// </summary>
public class Scene
{
    public RobotScript robot;
    public HudScript hud;
    public UIScript ui;
    public CameraScript cam;

    // The object that must be shown for a click to reach each UIScript handler
    public Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

    /// <summary>
    /// colours and actions pair up by index in one loop, so colour i's button goes to x -250 +
    /// 100·i and action i goes to 60·i degrees round the radial ring.
    /// </summary>
    public static readonly string[] colours = { "red", "blue", "green", "yellow", "pink", "grey" };
    public static readonly string[] actions = { "Climb", "Jump", "Curl", "Uncurl", "Left", "Right" };
    public static readonly string[] poses = { "normalRobo", "grabLedgeRobo", "startClimbingRobo", "jumpingRobo", "curlingRobo", "unCurlingRobo", "rollingRobo", "endClimbingRobo" };

    // The object that a script holds in the named field
    public static GameObject Field(object script, string name)
    {
        // GetField finds public fields only, so a name with no such field gives null and then a
        // NullReferenceException.
        return (GameObject)script.GetType().GetField(name).GetValue(script);
    }

    // One object a line, KIND X Y Z giving its centre; a line that begins with # is a comment.
    public Scene(string course)
    {
        // This must come first, because each new GameObject joins the engine's global list.
        // Without it, an earlier scene's objects, coroutines, trigger pairs and held buttons would
        // carry into this one.
        Frame.Clear();
        GameObject robotObject = new GameObject("Robot");
        robot = robotObject.AddComponent<RobotScript>();
        robot.turnSpeed = 90;
        robot.groundRayRatio = 0.05f;
        BoxCollider front = robotObject.AddComponent<BoxCollider>();
        front.center = new Vector3(0, -0.5f, 0.75f);
        front.size = new Vector3(0.5f, 0.5f, 0.5f);
        front.isTrigger = true;
        foreach (string pose in poses)
        {
            GameObject model = Make(pose, robotObject, new Vector3(0, 0, 0));
            model.AddComponent<Animator>();
            model.SetActive(pose == "normalRobo");
            typeof(RobotScript).GetField(pose).SetValue(robot, model);
        }
        GameObject hitbox = Make("hitbox", robotObject, new Vector3(0, 0, 0));
        // Physics.Raycast skips layer 2, so no ray reports this feet box, though the box still
        // forms trigger pairs.
        hitbox.layer = 2;
        hitbox.AddComponent<PadHitboxScript>().roboRef = robot;
        BoxCollider feet = hitbox.AddComponent<BoxCollider>();
        feet.center = new Vector3(0, -1.35f, 0);
        feet.size = new Vector3(0.2f, 0.2f, 0.2f);
        feet.isTrigger = true;

        hud = new GameObject("Hud").AddComponent<HudScript>();
        foreach (string colour in colours)
        {
            GameObject text = Make(colour + "Text", hud.gameObject, new Vector3(0, 0, 0));
            text.AddComponent<Text>();
            typeof(HudScript).GetField(colour + "Text").SetValue(hud, text);
        }
        robot.hudRef = hud;

        GameObject canvas = new GameObject("Canvas");
        ui = canvas.AddComponent<UIScript>();
        ui.roboRef = robot;
        GameObject brain = buttons["BrainOpen"] = Make("BrainOpen", canvas, new Vector3(0, -200, 0));
        ui.brainButton = brain.AddComponent<Button>();
        brain.AddComponent<Image>();
        ui.buttonAnim = brain.AddComponent<Animator>();
        GameObject start = buttons["StartButton"] = Make("StartButton", canvas, new Vector3(300, -200, 0));
        ui.startButton = start.AddComponent<Button>();
        start.AddComponent<Image>();
        ui.startText = Make("startText", start, new Vector3(0, 0, 0)).AddComponent<Text>();
        ui.resetButton = buttons["Reset"] = Make("Reset", canvas, new Vector3(300, -200, 0));
        ui.resetButton.AddComponent<Button>();
        ui.resetText = Make("resetText", ui.resetButton, new Vector3(0, 0, 0)).AddComponent<Text>();
        ui.radialMenu = Make("radialMenu", canvas, new Vector3(0, 0, 0));
        for (int i = 0; i < 6; i++)
        {
            // Colour buttons stand in a row; the action buttons ring the radial menu.
            string colourHandler = char.ToUpper(colours[i][0]) + colours[i].Substring(1) + "Button";
            buttons[colourHandler] = Make(colourHandler, canvas, new Vector3(-250 + 100 * i, -100, 0));
            buttons[colourHandler].AddComponent<Animator>();
            typeof(UIScript).GetField(colours[i] + "Button").SetValue(ui, buttons[colourHandler]);
            double angle = i * Math.PI / 3;
            // The ring has radius 60 and runs clockwise from the top: Climb (i = 0) at (0, 60),
            // Jump near (52, 30), Uncurl (i = 3) at (0, -60). As children of radialMenu, these
            // buttons are shown only while it is active.
            buttons[actions[i] + "Button"] = Make(actions[i] + "Button", ui.radialMenu, new Vector3(60 * (float)Math.Sin(angle), 60 * (float)Math.Cos(angle), 0));
            buttons[actions[i] + "Button"].AddComponent<Animator>();
            typeof(UIScript).GetField(actions[i].ToLower() + "Button").SetValue(ui, buttons[actions[i] + "Button"]);
        }

        cam = new GameObject("Main Camera").AddComponent<CameraScript>();
        cam.transform.position = new Vector3(0, 6, -8);
        cam.transform.eulerAngles = new Vector3(30, 0, 0);
        cam.sensX = 60;
        cam.sensY = 60;
        cam.scrollSpeed = 6;

        // Trimming drops a trailing carriage return. A line of fewer than four words is skipped,
        // and words past the fourth are ignored.
        foreach (string line in course.Split('\n'))
        {
            string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length < 4 || word[0].StartsWith("#"))
            {
                continue;
            }
            Vector3 at = new Vector3(float.Parse(word[1], CultureInfo.InvariantCulture), float.Parse(word[2], CultureInfo.InvariantCulture), float.Parse(word[3], CultureInfo.InvariantCulture));
            if (word[0] == "robot")
            {
                // A robot line moves the existing robot instead of making a piece, and the last
                // such line wins.
                robotObject.transform.position = at;
                continue;
            }
            GameObject piece = new GameObject(word[0]);
            piece.tag = word[0];
            piece.transform.position = at;
            BoxCollider box = piece.AddComponent<BoxCollider>();
            // block keeps the default 1 by 1 by 1 solid box, while any other kind becomes a flat 1
            // by 0.1 by 1 trigger pad named and tagged with its kind.
            if (word[0] != "block")
            {
                box.size = new Vector3(1, 0.1f, 1);
                box.isTrigger = true;
            }
        }
        // In this first step, trigger enters for anything overlapping at the start come first,
        // then each script's Start and Update, all before the first command is read.
        Frame.Step();
    }

    GameObject Make(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject o = new GameObject(name);
        // The parent setter keeps the world position, so localPosition must be set after it for
        // the offset to count from the parent.
        o.transform.parent = parent.transform;
        o.transform.localPosition = localPosition;
        return o;
    }

    // As in Unity, a click reaches only a button that is shown: active, its Button enabled, or for
    // a colour or radial button, its Animator open.
    public bool Shown(string handler)
    {
        GameObject button;
        // An unknown handler counts as not shown, so Click returns false rather than throwing.
        if (!buttons.TryGetValue(handler, out button))
        {
            return false;
        }
        Button b = button.GetComponent<Button>();
        // Objects with a Button are gated by its enabled flag. The colour and action objects carry
        // only an Animator, so its open bool decides for them.
        return button.activeInHierarchy && (b != null ? b.enabled : button.GetComponent<Animator>().GetBool("open"));
    }

    public bool Click(string handler)
    {
        if (!Shown(handler))
        {
            return false;
        }
        // The key is also the name of the public parameterless UIScript method, which runs at
        // once, outside any frame step.
        typeof(UIScript).GetMethod(handler).Invoke(ui, null);
        return true;
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Frame.Step();
        }
    }
}
