// The host's part that the engine plays from the editor: lays out the scene as the scripts look it up,
// holds the typed keys frame by frame through the stand-in engine (stubs/), and prints the state.
using System;
using System.Globalization;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        // Engine.Clear drops every object, routine and touching pair left by an earlier Build and
        // resets the time to 0, so each call starts a fresh scene.
        Engine.Clear();
        new GameObject("GameManager").AddComponent<GameManager>();

        var canvas = new GameObject("Canvas").transform;
        // Each gauge gets Background and Fill Area/Fill children, and only Fill carries an Image.
        // Status reads fillAmount from GameManager's powerGauge and rotateGauge.
        foreach (var gauge in new[] { "Power Gauge", "Rotate Gauge" })
        {
            var g = Child(canvas, gauge);
            Child(g, "Background");
            Child(Child(g, "Fill Area"), "Fill").gameObject.AddComponent<Image>();
        }
        var goalText = Child(canvas, "GoalText").gameObject;
        // The goal text starts at font size 1, and the tests expect it to be back at 1 after it
        // hides.
        goalText.AddComponent<Text>().fontSize = 1;
        goalText.SetActive(false);
        Child(canvas, "Panel").gameObject.SetActive(false);

        // The ball and the player stay inactive, and GameObject.FindWithTag searches only active
        // objects, so Status and the tests never find these templates, only an active object with
        // the same tag.
        var ball = Place("Ball", 0, 0, 0, "Ball");
        ball.AddComponent<Rigidbody>();
        // A radius of 0.11 at the kick spot's height of 0.11 puts the bottom of the ball at y 0.
        ball.AddComponent<SphereCollider>().radius = 0.11f;
        ball.AddComponent<ballSctrl>();
        ball.SetActive(false);
        var player = Place("Player", 0, 0, 0, "Player");
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        var feet = player.AddComponent<BoxCollider>();
        feet.isTrigger = true;
        // The trigger box has half-sizes 0.25, 1, 0.25, and the ball's are 0.11. Their bounds
        // overlap once the centres are less than 0.36 apart on x and on z, and less than 1.11
        // apart on y.
        feet.size = new Vector3(0.5f, 2, 0.5f);
        player.AddComponent<PlayerCtrl>();
        player.SetActive(false);

        // The player starts out of reach of the ball and touches it about 0.1 s after Z.
        var kickSpot = Place("Ball Spawner", 0, 0.11f, 0);
        kickSpot.AddComponent<BallSpawner>().ball = ball;
        // The spawner is 0.48 across and 0.64 back from the kick spot, 0.8 in all. If the player
        // walks straight at the ball, the bounds overlap on z once about 0.45 of that distance is
        // left, because 0.8 × 0.45 = 0.36.
        Place("Player Spawner", -0.48f, 0.11f, -0.64f).AddComponent<PlayerSpawner>().player = player;

        // The MainCamera tag is how Camera.main finds this camera, and the virtual cameras move it
        // in LateUpdate.
        Place("Main Camera", 0, 0, 0, "MainCamera").AddComponent<Camera>();
        // With no gravity here, CM vcam1 looks above the goal, so that the kick, tilted down from the
        // view, arrives in the goal mouth.
        var aim = Place("Goal", 0, 6.5f, 20);
        var vcam = Place("CM vcam1", 0, 0, 0).AddComponent<CinemachineVirtualCamera>();
        vcam.Follow = kickSpot.transform;
        vcam.LookAt = aim.transform;
        // The camera starts at the kick spot plus (-2, 1, -3). The tests expect x back at -2 after
        // a reset, and they read turning as changes to this x.
        vcam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3(-2, 1, -3);
        var vcam2 = Place("CM vcam2", 0, 0, 0).AddComponent<CinemachineVirtualCamera>();
        // Status reports vcam2 as live only while this object is active.
        vcam2.gameObject.SetActive(false);
        var rig = Place("Camera Rig", 0, 0, 0).AddComponent<CameraCtrl>();
        rig.vcam = vcam;
        rig.vcam2 = vcam2;
        Place("FollowPos", 0, 0, 0).AddComponent<FollowBall>().offset = new Vector3(0, 1, -3);

        // The trigger is 7.32 × 2.44 × 2 and its centre is at y 1.22, so it spans y 0 to 2.44 and
        // z 20 to 22.
        var net = Place("Net", 0, 1.22f, 21);
        net.AddComponent<MeshFilter>();
        net.AddComponent<Cloth>();
        var mouth = net.AddComponent<BoxCollider>();
        mouth.isTrigger = true;
        mouth.size = new Vector3(7.32f, 2.44f, 2);
        net.AddComponent<NetCtrl>();

        // Right of the straight kick: a kick after turning the camera left hits it.
        var wall = Place("Wall", 2.2f, 1, 9);
        wall.AddComponent<MeshRenderer>();
        wall.AddComponent<BoxCollider>().size = new Vector3(1.6f, 2, 1.2f);
        wall.AddComponent<obsCtrl>();

        // This first frame runs Awake and then Start on every active behaviour before the first
        // Status is printed.
        Engine.Step();
    }

    static GameObject Place(string name, float x, float y, float z, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Setting the parent only links the child so that Transform.Find can reach it by name. The
    /// child's position stays at the world origin.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        var child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }

    /// <summary>`KEY SECONDS` holds a key (then one frame released), `wait SECONDS`, `help`.</summary>
    public static string Run(string line)
    {
        // With RemoveEmptyEntries, repeated spaces are harmless. Any word after the second is
        // ignored.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0;
        // A lone word leaves seconds at 0. A second word must parse as an invariant-culture float,
        // so "0.5" works and "0,5" does not.
        if (words.Length == 0 || words.Length > 1 && !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            return "unknown command: " + line.Trim();
        }
        if (words[0] == "help")
        {
            // Help runs no frame, so time does not advance.
            GameManager.instance.SetHelpPanel();
        }
        else if (words[0] == "wait")
        {
            Frames(seconds);
        }
        else if (Enum.TryParse(words[0], out KeyCode key) && Enum.IsDefined(key))
        {
            Frames(seconds, key);
            // This extra frame holds no key, so Input.GetKeyUp sees the release at once.
            Engine.Step();
        }
        else
        {
            return "unknown command: " + words[0];
        }
        return Status();
    }

    static void Frames(float seconds, params KeyCode[] held)
    {
        // The frame count is seconds / 0.02, rounded, and at least 1. "Space 3" holds for 150
        // frames, while "Z" and "wait 0" each run one frame.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)); i > 0; i--)
        {
            Engine.Step(held);
        }
    }

    public static string Status()
    {
        // Every lookup here searches active objects only, so a missing Canvas, rig, player, ball,
        // wall or net makes this line throw.
        var canvas = GameObject.Find("Canvas").transform;
        var goal = canvas.Find("GoalText").gameObject;
        var rig = GameObject.Find("Camera Rig").GetComponent<CameraCtrl>();
        var player = GameObject.FindWithTag("Player");
        var ball = GameObject.FindWithTag("Ball");
        // Status shows "ball" only when the first pair on the cloth names the current ball's
        // collider.
        var net = GameObject.Find("Net").GetComponent<Cloth>().sphereColliders;
        var kicker = player.GetComponent<PlayerCtrl>();
        var game = GameManager.instance;
        return $"t={Engine.time:F2} power={kicker.ballPower:F0} spin={kicker.ballRotate:F0} "
            + $"gauges={game.powerGauge.fillAmount:F2}/{game.rotateGauge.fillAmount:F2} "
            + $"vcam1.x={rig.vcam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset.x:F2} "
            + $"live={(rig.vcam2.gameObject.activeSelf ? "vcam2" : "vcam1")} anim={player.GetComponent<Animator>().trigger ?? "-"} "
            + $"ball={ball.transform.position} v={ball.GetComponent<Rigidbody>().velocity} "
            + $"goal={(goal.activeSelf ? "on" : "off")}/{goal.GetComponent<Text>().fontSize} "
            + $"wall={(GameObject.Find("Wall").GetComponent<MeshRenderer>().material.color == Color.red ? "red" : "white")} "
            + $"net={(net.Length > 0 && net[0].first == ball.GetComponent<SphereCollider>() ? "ball" : "-")} "
            + $"follow={GameObject.Find("FollowPos").transform.position} help={(canvas.Find("Panel").gameObject.activeSelf ? "on" : "off")}";
    }
}
