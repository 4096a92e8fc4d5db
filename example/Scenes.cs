// The engine's part, which the Unity editor's scenes do in the game: each scene's objects,
// components and wired fields built in code, the frames at a fixed step, the player's drags on the
// stick and the physics (the plane's triggers and its meeting the ground).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each Build method stores the components it makes in these fields, so after a scene change they
/// point at the newest scene's objects; the objects of earlier scenes are marked destroyed by the
/// engine's unload.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Run and RunUntil advance by this step, so one second of play is about 60 frames.
    /// </summary>
    public const float Step = 1f / 60f;
    /// <summary>Prints each scene, sound and, once a second in flight, the HUD.</summary>
    public static bool verbose;

    public static Main main;
    public static Transform languageButton;
    public static SelectAirPlane selectAirPlane;
    public static SelectLv selectLv;
    public static Plane plane;
    public static Transform ground;
    public static GameTime gameTime;
    public static Transform ui;
    public static test pointerTest;
    /// <summary>
    /// These are the objects that Frame tests for crossing; each one fires once and is then
    /// removed, and BuildFlight refills the list for every flight scene.
    /// </summary>
    static readonly List<GameObject> triggers = new List<GameObject>();
    /// <summary>
    /// This is set by the first ground collision, so OnCollisionEnter is sent at most once per
    /// flight.
    /// </summary>
    static bool landed;
    /// <summary>
    /// This holds the last music state printed, so Show prints only changes.
    /// </summary>
    static bool music;
    /// <summary>
    /// These count the entries of AudioSource.played already printed; every scene load resets them,
    /// because each scene builds new sources whose lists start empty.
    /// </summary>
    static int shownSounds, shownEngine;
    /// <summary>
    /// This counts the flight seconds since the HUD was last printed.
    /// </summary>
    static float clock;

    public static void Register()
    {
        On("sphla", () => { Make("sphla").AddComponent<sphla>(); Make("GameController").AddComponent<GameController>(); });
        On("Main", BuildMain);
        On("SelectAirPlane", BuildSelectAirPlane);
        On("SelectLv", BuildSelectLv);
        On("Game", () => BuildFlight(true));
        On("Freedom", () => BuildFlight(false));
    }

    static void On(string name, Action build)
    {
        // The wrapper runs inside SceneManager.LoadDue after the old scene is unloaded, so the
        // counters are already zero when the new sources start recording.
        SceneManager.Register(name, () =>
        {
            if (verbose) Console.WriteLine("== scene " + name);
            shownSounds = shownEngine = 0;
            build();
        });
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent setter keeps the world position, which is the origin for a new object. A
        // child made under a parent that was already moved therefore gets a local offset that
        // cancels the parent's: Bg and Knob, made after the stick moves to (150, 150), sit at
        // (-150, -150) locally.
        go.transform.parent = parent;
        // The engine gives Awake and Start only to scripts on objects that are active in the
        // hierarchy, so inactive ones wait until they and all their parents are active.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    // A parent with two children: the first shown, the second hidden (sound on and off icons, or
    // the language button's two choices, both hidden).
    static Transform Pair(string name, string first, string second, bool firstActive)
    {
        Transform t = Make(name).transform;
        Make(first, t, firstActive);
        Make(second, t, false);
        return t;
    }

    static void BuildSoundManager()
    {
        SoundManager s = Add<SoundManager>("SoundManager");
        s.MusicPlayer = Add<AudioSource>("Music", s.transform);
        // The music source starts inactive, and Show treats its activeSelf as "music on", so the
        // music line is printed only once a script activates it.
        s.MusicPlayer.gameObject.SetActive(false);
        s.SoundPlayer = Add<AudioSource>("Sound", s.transform);
    }

    static void BuildMain()
    {
        GameObject go = Make("Main");
        main = go.AddComponent<Main>();
        go.AddComponent<ChangeLanguage>().img_arr = new[] { "title", "btn_start", "btn_exit" }.Select(n =>
        {
            Image img = Add<Image>(n, go.transform);
            img.sprite = Resources.Load<Sprite>("CN/" + n);
            return img;
        }).ToArray();
        main.sound = Pair("Sound", "on", "off", true);
        // firstActive is false here, so both language choices start hidden.
        languageButton = Pair("Btn_Language", "Btn_CN", "Btn_EN", false);
        BuildSoundManager();
    }

    static void BuildSelectAirPlane()
    {
        selectAirPlane = Add<SelectAirPlane>("SelectAirPlane");
        selectAirPlane.AirPlanePar = Make("AirPlanePar").transform;
        // All six models start hidden; ShowPlane reports whichever ones a script has made active.
        for (int i = 0; i < 6; i++) Make("AirPlane_" + i, selectAirPlane.AirPlanePar, false);
        selectAirPlane.Btn_Left_Go = Make("Btn_Left");
        selectAirPlane.Btn_Right_Go = Make("Btn_Right");
        selectAirPlane.Img_Choose = Make("Img_Choose").transform;
        // The order fixes the child indexes: chosen is 0, unlocked 1 and locked 2.
        foreach (string badge in new[] { "chosen", "unlocked", "locked" }) Make(badge, selectAirPlane.Img_Choose, false);
        selectAirPlane.Pan_Mode = Make("Pan_Mode", null, false);
        BuildSoundManager();
    }

    static void BuildSelectLv()
    {
        selectLv = Add<SelectLv>("SelectLv");
        selectLv.Img_lock = new Sprite { name = "Img_lock" };
        selectLv.pan_selectLv = Make("pan_selectLv").transform;
        for (int i = 1; i <= 11; i++)
        {
            // With i running from 1 to 11, tiles 1 to 10 are Lv_i and the eleventh is Stay_tuned;
            // child 0 is number and child 1 is task.
            Image tile = Add<Image>(i <= 10 ? "Lv_" + i : "Stay_tuned", selectLv.pan_selectLv);
            tile.sprite = new Sprite { name = "locked" };
            Make("number", tile.transform);
            Add<Text>("task", tile.transform);
        }
        BuildSoundManager();
    }

    /// <summary>
    /// Point counts are indexed by lv - 3 for levels 3 to 10, so level 8 reads scorePoints[5] and
    /// gets 5 points.
    /// </summary>
    static readonly int[] scorePoints = { 1, 3, 1, 3, 2, 5, 8, 10 };

    // Game (levels) or Freedom: the plane first, so that its Start sets free flight's level before
    // the HUD reads it.
    static void BuildFlight(bool levels)
    {
        GameObject p = Make("Plane");
        plane = p.AddComponent<Plane>();
        p.AddComponent<HitCollision>();
        p.AddComponent<AudioSource>();
        for (int i = 0; i < 6; i++) Make("Model_" + i, p.transform, false);
        plane.plane = p.transform;
        plane.planesound = Resources.Load<AudioClip>("AudioClips/planelong");

        triggers.Clear();
        landed = false;
        GameObject range = Make("MountainRange");
        range.layer = 10;
        range.AddComponent<Collider>();
        // The range stands 400 units ahead in z at x 0, so Frame fires it once the plane's z
        // reaches 400 within 30 units sideways.
        range.transform.position = new Vector3(0f, 0f, 400f);
        triggers.Add(range);
        // The ground stays at y 0, so the collision in Frame fires once the plane's y drops below
        // 0 after leaving STAY.
        ground = Make("Ground").transform;
        ground.gameObject.layer = 8;
        ground.gameObject.AddComponent<Collider>();

        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<SmoothFollowCSharp>().all_target = new[] { p.transform };

        ui = Make("Canvas").transform;
        JoyStick stick = Add<JoyStick>("JoyStick", ui);
        stick.transform.position = new Vector3(150f, 150f, 0f);
        stick.bg = Make("Bg", stick.transform).AddComponent<RectTransform>();
        // A width of 200 is twice the 100-unit reach that Drag gives a unit direction.
        stick.bg.rect.width = 200f;
        stick.content = Make("Knob", stick.transform).transform;
        plane.joystick = stick;
        plane.speed_slider = Add<Slider>("Slider", ui);

        speedmeter meter = Add<speedmeter>("speedmeter", ui);
        meter.oil_spr = Add<Image>("Oil", meter.transform);
        meter.tex_speed = Add<Text>("Speed", meter.transform);
        meter.red_oil_go = Make("Red_oil", meter.transform, false);
        Add<height>("height", ui).height_arrows = Make("Arrow", ui).AddComponent<RectTransform>();

        if (levels)
        {
            plane.AddScore = Make("AddScore").transform;
            for (int lv = 3; lv <= 10; lv++)
            {
                // Each level's group starts hidden, and within it only Point_0 is active. No point
                // can fire until a script activates the group, and later points need a script to
                // activate them too.
                Transform par = Make("Level_" + lv, plane.AddScore, false).transform;
                for (int k = 0; k < scorePoints[lv - 3]; k++)
                {
                    GameObject point = Make("Point_" + k, par, k == 0);
                    point.layer = 11;
                    point.AddComponent<Collider>();
                    // The points stand 150 apart from z 300 at height 20; level 4's three are at z
                    // 300, 450 and 600.
                    point.transform.position = new Vector3(0f, 20f, 300f + 150f * k);
                    triggers.Add(point);
                }
            }
            sign_pointer sign = Add<sign_pointer>("sign_pointer", ui);
            sign.Img_sign_pointer = Make("Img_sign_pointer", sign.transform).AddComponent<RectTransform>();
            sign.waring = Make("Warning", sign.transform, false);
            pointerTest = Add<test>("test", ui);
            pointerTest.A = p.transform;
            pointerTest.C = Make("C", pointerTest.transform).AddComponent<RectTransform>();
        }

        Text timeTitle = Add<Text>("Time_title", ui);
        timeTitle.text = "倒计时";
        // GameTime sits on the Time_title object, so Show's HUD line reads this title Text through
        // gameTime.transform, next to tex_time.
        gameTime = timeTitle.gameObject.AddComponent<GameTime>();
        gameTime.tex_time = Add<Text>("Time", timeTitle.transform);
        gameTime.tex_lv = Add<Text>("Lv", ui);
        gameTime.tex_mission = Add<Text>("Mission", ui);

        UIManager manager = Add<UIManager>("UIManager", ui);
        manager.Pause_panel = Make("Pause_panel", ui, false);
        manager.text_pause_title = Add<Text>("Pause_title", manager.Pause_panel.transform);
        manager.tex_lv = Add<Text>("Tex_lv", ui);
        manager.tex_mssion = Add<Text>("Tex_mission", ui);
        manager.tex_time_title = timeTitle;
        manager.sound = Pair("Sound", "on", "off", true);
        // Each sprite name states its outcome and language, so Program's result line can print
        // which one the Panel_GameOver Image ends up with.
        manager.Spr_Win = new Sprite { name = "win (CN)" };
        manager.Spr_Lose = new Sprite { name = "lose (CN)" };
        manager.EN_Spr_Win = new Sprite { name = "win (EN)" };
        manager.EN_Spr_Lose = new Sprite { name = "lose (EN)" };
        manager.Panel_GameOver = Make("Panel_GameOver", ui, false);
        manager.Panel_GameOver.AddComponent<Image>();
        manager.Panel_GameOver.AddComponent<Animator>();
        // Btn_Next is active itself but hidden with its inactive panel; Program checks its
        // activeSelf only once the panel shows.
        manager.Btn_Next_GO = Make("Btn_Next", manager.Panel_GameOver.transform);
        BuildSoundManager();
    }

    /// <summary>Moves the stick to the unit direction (x, y) and holds it there.</summary>
    public static void Drag(float x, float y)
    {
        // The target is 150 + 100 per unit on each axis: (0, -1) gives (150, 50). Begin and drag
        // carry the same event.
        PointerEventData e = new PointerEventData { position = new Vector2(150f + x * 100f, 150f + y * 100f) };
        plane.joystick.OnBeginDrag(e);
        plane.joystick.OnDrag(e);
    }

    public static void Release()
    {
        plane.joystick.OnEndDrag(new PointerEventData());
    }

    /// <summary>One frame, then the physics: a trigger when the plane crosses an active trigger's
    /// line within 30 units sideways, a collision when it sinks below the ground after take-off.</summary>
    public static void Frame()
    {
        // The call before the frame prints sounds queued between frames, such as by button
        // presses, without advancing the HUD clock. Only the call after the frame adds time.
        if (verbose) Show(false);
        Engine.Frame(Step);
        if (verbose) Show(true);
        // Other scenes have no plane of their own, and the plane field may still point at a
        // destroyed one.
        if (SceneManager.sceneName != "Game" && SceneManager.sceneName != "Freedom") return;
        Vector3 at = plane.transform.position;
        // The loop goes over a copy because a fired trigger is removed from the list during the
        // loop.
        foreach (GameObject t in triggers.ToList())
        {
            // The test has no height check, and it uses >= on z. A point that becomes active after
            // the plane has passed it fires on the next frame if x is within 30: at x 25 it fires,
            // at x 31 it never does.
            if (t.activeInHierarchy && at.z >= t.transform.position.z && Mathf.Abs(at.x - t.transform.position.x) < 30f)
            {
                triggers.Remove(t);
                plane.gameObject.SendMessage("OnTriggerEnter", t.GetComponent<Collider>());
            }
        }
        // The STAY test keeps a plane that is still waiting from colliding, and y must be strictly
        // below the ground.
        if (!landed && plane.plane_state != PLANE_STATE.STAY && at.y < ground.position.y)
        {
            landed = true;
            plane.gameObject.SendMessage("OnCollisionEnter", new Collision(ground.gameObject));
        }
    }

    public static void Run(float seconds)
    {
        // The loop adds the float step each time, so the frame count for a given time can be one
        // more than seconds × 60 through rounding.
        for (float t = 0f; t < seconds; t += Step) Frame();
    }

    /// <summary>Runs frames until done is true, for at most so many seconds; returns done.</summary>
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        // done is checked before each frame, and again on return. A condition that is already true
        // runs no frame, and one met on the last frame still returns true.
        for (float t = 0f; t < seconds && !done(); t += Step) Frame();
        return done();
    }

    static int ShowSounds(AudioSource source, int shown, string title)
    {
        // This prints only the clips added since the last call and returns the new count, which
        // the caller stores.
        for (; shown < source.played.Count; shown++) Console.WriteLine(title + source.played[shown].name);
        return shown;
    }

    // What the player hears and, once a second in flight, what the HUD shows.
    static void Show(bool hud)
    {
        // The Object bool conversion makes this return while SoundManager.Instance is null or
        // destroyed.
        if (!SoundManager.Instance) return;
        if (music != SoundManager.Instance.MusicPlayer.gameObject.activeSelf)
            Console.WriteLine("music: " + ((music = !music) ? "on" : "off"));
        shownSounds = ShowSounds(SoundManager.Instance.SoundPlayer, shownSounds, "sound: ");
        if (SceneManager.sceneName != "Game" && SceneManager.sceneName != "Freedom") return;
        shownEngine = ShowSounds(plane.GetComponent<AudioSource>(), shownEngine, "engine sound: ");
        // Time is added only after the frame, and by the scaled deltaTime, so while timeScale is 0
        // no HUD line is printed.
        clock += hud ? Time.deltaTime : 0f;
        if (clock < 1f) return;
        // The clock is reset to 0 rather than reduced by 1, so lines come at most once per second
        // of game time and drift by the leftover part.
        clock = 0f;
        Console.WriteLine("speed {0}  fuel {1:P0}{2}  {3} {4}  height {5:F1}",
            speedmeter.Instance.tex_speed.text, speedmeter.Instance.oil_spr.fillAmount,
            speedmeter.Instance.red_oil_go.activeSelf ? " LOW FUEL" : "",
            gameTime.transform.GetComponent<Text>().text, gameTime.tex_time.text, plane.transform.position.y);
    }
}
