// The host: plays Unity's part for the scripts in src/. It lays out the scene, wakes the scripts,
// turns typed lines into buttons, gaze, trigger, keys and ball contacts, and runs the frame loop.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// GameObject's constructor adds the object to Engine.Scene, so everything made here takes part
    /// in the wake messages and the frame loop.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
    static string On(GameObject g) => g.activeSelf ? "on" : "off";
    /// <summary>
    /// Instantiate names each copy "Ball(Clone)". Destroy only takes effect frames later, so
    /// several may coexist; the newest one is taken, and null means none is in play.
    /// </summary>
    static GameObject Ball() => Engine.Scene.LastOrDefault(g => g.name == "Ball(Clone)");

    static void Main()
    {
        // Created first, so that it wakes first.
        var sound = Add<SoundController>("SoundController");
        sound.audiosfx = Add<AudioSource>("audiosfx");
        sound.audiobounce = Add<AudioSource>("audiobounce");
        sound.clip_ballbounce = new AudioClip { name = "bounce" };
        sound.clip_HoopGoal = new AudioClip { name = "goal" };
        sound.clip_ShootBall = new AudioClip { name = "shot" };
        sound.clip_click = new AudioClip { name = "click" };

        var pc = Add<PlayerController>("PlayerController");
        pc.BallPrefab = new GameObject("Ball");
        pc.BallPrefab.AddComponent<Rigidbody>();
        pc.BallPrefab.AddComponent<BallDestroyer>();
        // Instantiate copies this object's Rigidbody and BallDestroyer into each ball it spawns.
        Engine.Scene.Remove(pc.BallPrefab); // a prefab, kept out of play
        var hoop = Add<Collider>("Hoop");
        pc.HoopTraget = hoop.transform;
        pc.Player = new GameObject("Spawn").transform;
        pc.Player.position = new Vector3(0, 1, 0);
        pc.ps_Goal = Add<ParticleSystem>("ps_Goal");
        var ui = pc.UI = new PlayerController.UiElements
        {
            imgPower = new[] { Add<Image>("power0"), Add<Image>("power1") },
            txtScore = new[] { Add<Text>("score") },
            txtTime = new[] { Add<Text>("time") },
            txtCountdown = new[] { Add<Text>("countdown0"), Add<Text>("countdown1") },
        };
        // The status line reports this text until a script rewrites it; the main-screen test
        // expects "02:00".
        ui.txtTime[0].text = "02:00";
        pc.Mainscreen = new GameObject("Mainscreen");
        pc.HelpScreen = new GameObject("HelpScreen");
        pc.GameResultPopup = new GameObject("GameResultPopup");
        // Hidden before any script wakes, so play begins on the main screen. Hidden countdown
        // texts also drop out of the status line.
        foreach (var g in new[] { pc.HelpScreen, pc.GameResultPopup, ui.txtCountdown[0].gameObject, ui.txtCountdown[1].gameObject }) g.SetActive(false);
        pc.img_btnsound = Add<Image>("btnsound");
        // Index 0 is named "off" and index 1 "on"; the status line prints the sprite's name as the
        // sound state.
        pc.spr_sound = new[] { new Sprite { name = "off" }, new Sprite { name = "on" } };
        pc.img_btnsound.sprite = pc.spr_sound[1];
        Add<GoogleMobileAdsDemoScript>("Ads");
        // Has no components; it only serves as the other object in the contacts sent by the
        // "floor" command.
        var floor = new GameObject("Floor");

        // Every object in the scene gets Awake before any gets OnEnable, and OnEnable before
        // Start. The snapshot keeps objects created during these calls from changing the list
        // being walked.
        foreach (var message in new[] { "Awake", "OnEnable", "Start" })
            foreach (var g in Engine.Scene.ToArray()) g.SendMessage(message);

        // Starting from an empty line prints the first status line before any input. The loop ends
        // at end of input or once Application.Quit has set Engine.Quit.
        for (string line = ""; line != null && !Engine.Quit; line = Console.ReadLine())
        {
            // The appended "" means a[0] always exists, so a blank line reaches the "" case. A
            // missing number reads as "" and fails to parse: "look 1" throws FormatException on
            // a[2].
            var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
            var ball = Ball();
            try
            {
                switch (a[0])
                {
                    case "": break;
                    case "play": pc.Button_Play(); break;
                    case "help": pc.Button_Help(); break;
                    case "closehelp": pc.Button_CloseHelp(); break;
                    case "rate": pc.Button_Rate(); break;
                    case "sound": pc.Button_Sound(); break;
                    case "home": pc.button_Home(); break;
                    case "replay": pc.Btn_Reply(); break;
                    case "look": GvrReticle.IntersectionPosition = new Vector3(float.Parse(a[1]), float.Parse(a[2]), float.Parse(a[3])); break;
                    case "trigger": GvrViewer.Instance.OnTrigger(); break;
                    case "back": GvrViewer.Instance.OnBackButton(); break;
                    // Frame clears the key at its end, so only this one frame's Update sees Escape
                    // released.
                    case "escape": Input.released = KeyCode.Escape; Engine.Frame(); break;
                    // Seconds become frames of 0.02 s, rounded: "wait 3" runs 150 frames.
                    case "wait": Engine.Wait(double.Parse(a[1])); break;
                    case "goal": case "bounce": case "floor":
                        // Continue skips the status line, as do unknown commands and unreadable
                        // lines.
                        if (ball == null) { Console.WriteLine("no ball in play"); continue; }
                        if (a[0] == "goal") ball.SendMessage("OnTriggerEnter", hoop);
                        else ball.SendMessage("OnCollisionEnter", new Collision { gameObject = a[0] == "floor" ? floor : hoop.gameObject });
                        break;
                    default: Console.WriteLine("unknown command: " + line); continue;
                }
            }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
            {
                Console.WriteLine("can't read: " + line);
                continue;
            }

            // Looked up again because the command may have spawned or removed a ball.
            ball = Ball();
            // Only visible countdown texts are joined, e.g. "3/3"; with none visible the countdown
            // part is left out.
            var countdown = string.Join("/", ui.txtCountdown.Where(t => t.gameObject.activeSelf).Select(t => t.text));
            Console.WriteLine($"[main {On(pc.Mainscreen)} | help {On(pc.HelpScreen)} | result {On(pc.GameResultPopup)} | vr {(GvrViewer.Instance.VRModeEnabled ? "on" : "off")}"
                + (countdown != "" ? " | countdown " + countdown : "") + $" | time {ui.txtTime[0].text.Trim()} | score {ui.txtScore[0].text}"
                + $" | power {ui.imgPower[0].fillAmount:F2}/{ui.imgPower[1].fillAmount:F2} | sound {pc.img_btnsound.sprite.name}"
                + (ball != null ? " | ball " + ball.GetComponent<Rigidbody>().velocity : "") + "]");
        }
    }
}
