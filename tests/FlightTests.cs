/*
 * Drives whole flights through the game's scenes from the splash screen and checks the plane, HUD,
 * sound, saved unlocks and the calls made to the activity. Each test calls Play.Boot, which
 * deletes the save file and resets the engine and the shared statics, so no test depends on
 * another. Play.Level unlocks a level and steps through plane choice and level choice to reach it.
 * Time moves only through Scenes.Run and Scenes.RunUntil, and the stick moves through Scenes.Drag,
 * so every position and timer read here is in simulated seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlightTests
{
    /// <summary>
    /// These getters read the current instances on every use, so after a restart or a Next they
    /// return the new plane and controller, not the ones from before.
    /// </summary>
    static Plane P { get { return Scenes.plane; } }
    static UIManager UI { get { return UIManager.Instance; } }
    static GAME_STATE State { get { return GameController.Instance.game_state; } }

    /// <summary>
    /// Sets the throttle slider and waits up to 10 simulated seconds for the plane to leave STAY;
    /// it fails the test if the plane never lifts off.
    /// </summary>
    static void TakeOff(float throttle = 1f)
    {
        P.speed_slider.value = throttle;
        Assert.True(Scenes.RunUntil(() => P.plane_state != PLANE_STATE.STAY, 10f));
    }

    /// <summary>
    /// Pulling the stick back (Drag 0, -1) makes the plane climb, and level one is won by height,
    /// so WinLevelOne ends with the game in WIN and the result panel still hidden.
    /// </summary>
    static void WinLevelOne()
    {
        Play.Boot();
        Play.Level(1);
        TakeOff();
        Scenes.Drag(0f, -1f);
        Assert.True(Scenes.RunUntil(() => State == GAME_STATE.WIN, 30f));
    }

    /// <summary>
    /// World-space movement of the plane over the given simulated seconds; a zero vector means the
    /// plane is frozen by pause, by a loss, or by still sitting in STAY.
    /// </summary>
    static Vector3 Flown(float seconds)
    {
        Vector3 from = P.transform.position;
        Scenes.Run(seconds);
        return P.transform.position - from;
    }

    [Fact]
    public void PlaneRollsTakesOffAndFollowsThrottleAndStick()
    {
        Play.Boot();
        // The saved cur_plane survives into the level because Play.Level's Unlock loads the save,
        // changes only level_lock_data and writes the whole Data back.
        Data d = Save.LoadPlaneJson();
        d.cur_plane = 2;
        Save.SavePlaneJson(d);
        Play.Level(1);
        // Exactly one of the plane's six model children may be shown, and it must be index 2, the
        // plane saved above.
        Assert.Equal(2, Enumerable.Range(0, 6).Single(i => Play.Shown(P.transform, i)));
        Assert.Equal(0f, Flown(1f).z);

        // With full throttle the plane still reads STAY after one second and the speed shows
        // "030", so the takeoff needs speed built over time.
        P.speed_slider.value = 1f;
        Scenes.Run(1f);
        Assert.Equal(PLANE_STATE.STAY, P.plane_state);
        Assert.Equal("030", speedmeter.Instance.tex_speed.text);
        TakeOff();
        Assert.Equal("planelong", P.GetComponent<AudioSource>().played.Last().name);
        Scenes.Run(8f);
        Assert.Equal("250", speedmeter.Instance.tex_speed.text);
        Assert.True(speedmeter.Instance.oil_spr.fillAmount < 1f);

        Scenes.Drag(0f, -1f);
        Scenes.Run(2f);
        Assert.True(Flown(1f).y > 0f);
        Scenes.Drag(1f, 0f);
        Scenes.Run(2f);
        Vector3 turn = P.transform.localEulerAngles;
        // Euler angles read back in 0 to 360, so a right bank shows as z above 270, and a yaw to
        // the right as y between 2 and 90.
        Assert.True(turn.y > 2f && turn.y < 90f && turn.z > 270f, turn.ToString());
        Assert.True(Flown(1f).x > 0f);
        Scenes.Drag(0f, 1f);
        Scenes.Run(1f);
        Assert.True(Flown(0.5f).y < 0f);
        Assert.NotEqual(GAME_STATE.LOSE, State);
    }

    // Too slow, or out of fuel after the warning
    [Fact]
    public void PlaneFallsWhenTooSlowOrOutOfFuel()
    {
        Play.Boot();
        Play.Level(3);
        TakeOff();
        P.speed_slider.value = 0.1f;
        // Throttle 0.1 lets speed fall until the plane stalls; the falling sound moves to the
        // SoundManager player and the engine source is disabled, which also stops it.
        Assert.True(Scenes.RunUntil(() => P.plane_state == PLANE_STATE.FALLING, 10f));
        Assert.Equal("planelong", SoundManager.Instance.SoundPlayer.played.Last().name);
        Assert.False(P.GetComponent<AudioSource>().enabled);

        Play.Boot();
        Play.Level(1);
        TakeOff();
        // With no stick input level one is never won, so the flight runs on until the fuel warning
        // appears; at that moment oil_num must be between 1.9 and 2 and the plane still flying.
        Assert.True(Scenes.RunUntil(() => speedmeter.Instance.red_oil_go.activeSelf, 90f));
        Assert.InRange(speedmeter.Instance.oil_num, 1.9f, 2f);
        Assert.Equal(PLANE_STATE.FLY, P.plane_state);
        Assert.True(Scenes.RunUntil(() => P.plane_state == PLANE_STATE.FALLING, 20f));
        Assert.True(speedmeter.Instance.oil_num <= 0f);
    }

    [Fact]
    public void StickGivesUnitDirectionKeepsKnobWithinHalfTheWidthAndRecentres()
    {
        Play.Boot();
        Play.Level(1);
        JoyStick stick = P.joystick;
        stick.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(150f + 300f, 150f) });
        Assert.Equal((1f, 0f), (stick.stickPos.x, stick.stickPos.y));
        Assert.Equal(100f, stick.content.localPosition.magnitude, 3);
        stick.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(150f + 30f, 150f + 40f) });
        Assert.Equal(0.6f, stick.stickPos.x, 3);
        Assert.Equal(0.8f, stick.stickPos.y, 3);
        Assert.Equal(50f, stick.content.localPosition.magnitude, 3);
        Scenes.Release();
        Assert.Equal((0f, 0f, 0f), (stick.stickPos.x, stick.stickPos.y, stick.content.localPosition.magnitude));
    }

    // Also: a countdown at 0 makes the plane fall and the crash then loses
    [Fact]
    public void HudShowsLevelTaskClockHeightAndTheCameraFollows()
    {
        Play.Boot();
        Play.Level(1);
        GameTime t = Scenes.gameTime;
        Assert.Equal(("1", "成功起飞", "时间"), (t.tex_lv.text, t.tex_mission.text, t.GetComponent<Text>().text));
        Assert.Equal(("第 1 关", "任务：成功起飞"), (UI.tex_lv.text, UI.tex_mssion.text));
        Scenes.Run(2.9f);
        Assert.Equal("2", t.tex_time.text);
        TakeOff();
        Scenes.Drag(0f, -1f);
        Scenes.Run(3f);
        // The height arrow maps plane height linearly: at y 0 it sits at -272, at y 109 at
        // 109/218*588-272 = 22, and at y 218 at 316.
        Assert.Equal(P.transform.position.y / 218f * 588f - 272f, Scenes.ui.Find("Arrow").localPosition.y, 3);
        Transform cam = Camera.main.transform;
        Vector3 toPlane = P.transform.position - cam.position;
        Assert.True(toPlane.z > 5f && toPlane.y < 0f, toPlane.ToString());
        // The camera sits behind and above the plane and points straight at it: its forward vector
        // and the unit vector to the plane differ by under 0.01.
        Assert.True((cam.rotation * Vector3.forward - toPlane.normalized).magnitude < 0.01f);

        Play.Boot();
        // The language is switched after Boot but before the level loads, so the level's texts are
        // built in English.
        Common.is_CN = false;
        Play.Level(5);
        t = Scenes.gameTime;
        Assert.Equal(("45", "To cross a scoring point in time"), (t.tex_time.text, t.tex_mission.text));
        Assert.Equal(("LV  5", "The countdown"), (UI.tex_lv.text, UI.tex_time_title.text));
        // Throttle 0.2 keeps the plane aloft but does not reach a scoring point, so the 45-second
        // countdown runs to 0 and the plane falls.
        TakeOff(0.2f);
        Assert.True(Scenes.RunUntil(() => P.plane_state == PLANE_STATE.FALLING, 50f));
        Assert.Equal("0", t.tex_time.text);
        Assert.True(Scenes.RunUntil(() => State == GAME_STATE.LOSE, 20f));
        Assert.Equal("GameLose", AndroidJavaObject.calls.Last());
    }

    // Also: the panel waits two seconds and only a round's first result counts
    [Fact]
    public void LevelOneIsWonByClimbingTo15()
    {
        WinLevelOne();
        Assert.True(P.transform.position.y >= 15f);
        Assert.Equal("GameWin", AndroidJavaObject.calls.Last());
        Assert.Equal("win", SoundManager.Instance.SoundPlayer.played.Last().name);
        Assert.False(Camera.main.GetComponent<SmoothFollowCSharp>().enabled);
        Assert.True(Save.LoadPlaneJson().level_lock_data[1]);
        Assert.False(Save.LoadPlaneJson().level_lock_data[2]);

        // A ground hit after the win must not turn the result into a loss or report GameLose to
        // the activity.
        P.gameObject.SendMessage("OnCollisionEnter", new Collision(Scenes.ground.gameObject));
        Assert.Equal(GAME_STATE.WIN, State);
        Assert.DoesNotContain("GameLose", AndroidJavaObject.calls);
        Scenes.Run(1.9f);
        Assert.False(UI.Panel_GameOver.activeSelf);
        Scenes.Run(0.2f);
        Assert.True(UI.Panel_GameOver.activeSelf);
        Assert.Same(UI.Spr_Win, UI.Panel_GameOver.GetComponent<Image>().sprite);
        Assert.Equal("scale", UI.Panel_GameOver.GetComponent<Animator>().state);
        Assert.Single(AndroidJavaObject.calls, c => c == "GameWin");
    }

    [Fact]
    public void LevelTwoIsWonByPassingTheMountainRange()
    {
        Play.Boot();
        Common.is_CN = false;
        Play.Level(2);
        TakeOff();
        Assert.True(Scenes.RunUntil(() => State == GAME_STATE.WIN, 30f));
        // Level two is won with no stick input, once the plane has flown 400 or more along z.
        Assert.True(P.transform.position.z >= 400f);
        Scenes.Run(2.1f);
        Assert.Same(UI.EN_Spr_Win, UI.Panel_GameOver.GetComponent<Image>().sprite);
        Assert.True(Save.LoadPlaneJson().level_lock_data[2]);
    }

    // Also: Next after the last level goes to Main
    [Fact]
    public void ScorePointsAreShownOneByOneWithTheGuidePointerAndTheLastWins()
    {
        Play.Boot();
        Play.Level(4);
        // Level four's three scoring points sit under AddScore and are shown one at a time, the
        // first at start.
        Transform points = P.AddScore.Find("Level_4");
        Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => Play.Shown(points, i)));
        Transform sign = Scenes.ui.Find("sign_pointer");
        TakeOff();
        // The guide pointer's first child sits at (0, 300) while the point is ahead; the second
        // child stays hidden until the point is off to one side.
        Assert.Equal((0f, 300f), (sign.GetChild(0).localPosition.x, sign.GetChild(0).localPosition.y));
        Assert.False(Play.Shown(sign, 1));
        Transform c = Scenes.pointerTest.C;
        Assert.Equal((-300f, 0f, 180f), (c.localPosition.x, c.localPosition.y, c.localEulerAngles.z));

        // Passing a point hides it, shows the next and plays "pass"; the right turn that follows
        // brings the second pointer child into view while the game goes on.
        Assert.True(Scenes.RunUntil(() => !Play.Shown(points, 0), 30f));
        Assert.True(Play.Shown(points, 1));
        Assert.Equal("pass", SoundManager.Instance.SoundPlayer.played.Last().name);
        Scenes.Drag(0f, -1f);
        Scenes.Run(2f);
        Scenes.Drag(1f, 0f);
        Scenes.Run(3f);
        Assert.True(P.transform.position.x > 0f);
        Assert.True(Play.Shown(sign, 1));
        Assert.Equal(GAME_STATE.PLAYING, State);

        Play.Boot();
        Play.Level(10);
        TakeOff();
        Assert.True(Scenes.RunUntil(() => State == GAME_STATE.WIN, 120f));
        // Every "pass" clip played since Boot is counted, and level ten must play ten of them
        // before its win.
        Assert.Equal(10, SoundManager.Instance.SoundPlayer.played.Count(a => a.name == "pass"));
        Assert.Equal(PLANE_STATE.OVER, P.plane_state);
        Scenes.Run(2.1f);
        // The Next button is hidden on the last level, but Btn_Next is called directly to check
        // what it does there.
        Assert.False(UI.Btn_Next_GO.activeSelf);
        UI.Btn_Next();
        Scenes.Run(0.1f);
        Assert.Equal("Main", SceneManager.sceneName);
    }

    [Fact]
    public void HittingTheGroundLoses()
    {
        Play.Boot();
        Play.Level(1);
        TakeOff();
        Scenes.Drag(0f, 1f);
        Assert.True(Scenes.RunUntil(() => State == GAME_STATE.LOSE, 20f));
        Assert.Equal("GameLose", AndroidJavaObject.calls.Last());
        Assert.Equal("lose", SoundManager.Instance.SoundPlayer.played.Last().name);
        Assert.False(Camera.main.GetComponent<SmoothFollowCSharp>().enabled);
        // After the crash the plane no longer moves at all.
        Assert.Equal(0f, Flown(1f).magnitude);
        Assert.True(UI.Panel_GameOver.activeSelf);
        Assert.Same(UI.Spr_Lose, UI.Panel_GameOver.GetComponent<Image>().sprite);
    }

    [Fact]
    public void PauseFreezesTimeResumeGoesOnBackHomeGoesToMain()
    {
        Play.Boot();
        Play.Level(1);
        TakeOff();
        UI.Btn_Pause();
        Assert.Equal("Btn_Pause", AndroidJavaObject.calls.Last());
        Assert.True(UI.Pause_panel.activeSelf);
        // While paused a simulated second moves the plane by nothing; Resume lets it fly forward
        // again.
        Assert.Equal(0f, Flown(1f).magnitude);
        UI.Btn_Resume();
        Assert.False(UI.Pause_panel.activeSelf);
        Assert.True(Flown(1f).z > 0f);
        UI.Btn_Pause();
        UI.Btn_BackHome();
        Scenes.Run(0.1f);
        // Going home from pause must leave timeScale back at 1, or the Main scene would start
        // frozen.
        Assert.Equal(("Main", 1f), (SceneManager.sceneName, Time.timeScale));
    }

    [Fact]
    public void RestartReloadsGameOrFreedom()
    {
        Play.Boot();
        Play.Level(1);
        TakeOff();
        Plane before = P;
        UI.Btn_Restart();
        Scenes.Run(0.1f);
        Assert.Equal("Game", SceneManager.sceneName);
        // Restart builds a new Plane back in STAY at z 0 rather than resetting the old one.
        Assert.NotSame(before, P);
        Assert.Equal((PLANE_STATE.STAY, 0f), (P.plane_state, P.transform.position.z));

        Play.Boot();
        Play.Free();
        UI.Btn_Restart();
        Scenes.Run(0.1f);
        Assert.Equal("Freedom", SceneManager.sceneName);
    }

    // After a loss only the activity's answer JumpLv moves on, to Main after the last level
    [Fact]
    public void NextMovesOnAfterAWinAndAsksTheActivityAfterALoss()
    {
        WinLevelOne();
        UI.Btn_Next();
        Scenes.Run(0.1f);
        // After a win Next loads the Game scene again with cur_lv raised from 1 to 2.
        Assert.Equal(("Game", 2), (SceneManager.sceneName, Common.cur_lv));

        TakeOff();
        Scenes.Drag(0f, 1f);
        Assert.True(Scenes.RunUntil(() => State == GAME_STATE.LOSE, 20f));
        Plane lost = P;
        UI.Btn_Next();
        Scenes.Run(0.1f);
        Assert.Equal("UnlockLv", AndroidJavaObject.calls.Last());
        Assert.Equal((2, GAME_STATE.LOSE), (Common.cur_lv, State));
        // The same plane object is still there, so the scene was not reloaded while the activity's
        // answer is awaited.
        Assert.Same(lost, P);
        UI.gameObject.SendMessage("JumpLv");
        Scenes.Run(0.1f);
        Assert.Equal(3, Common.cur_lv);
        Assert.NotSame(lost, P);

        Play.Boot();
        Play.Level(10);
        // JumpLv is sent before any flight; from level ten there is no next level, so cur_lv stays
        // 10 and the scene becomes Main.
        UI.gameObject.SendMessage("JumpLv");
        Scenes.Run(0.1f);
        Assert.Equal(("Main", 10), (SceneManager.sceneName, Common.cur_lv));
    }

    // Also: altitude stops at 200
    [Fact]
    public void FreeFlightUsesLevelOneWithFullFuelNoTextsAndNoWinByClimbing()
    {
        Play.Boot();
        Play.Free();
        // Free flight reports level 1 but hides the level and task texts and starts with a full
        // fuel bar.
        Assert.Equal(1, Common.cur_lv);
        Assert.Equal(1f, speedmeter.Instance.oil_spr.fillAmount, 2);
        Assert.False(UI.tex_lv.gameObject.activeSelf || UI.tex_mssion.gameObject.activeSelf);
        Assert.Equal("时间", Scenes.gameTime.GetComponent<Text>().text);
        TakeOff();
        Scenes.Drag(0f, -1f);
        Scenes.Run(20f);
        // Twenty seconds of climbing would pass 15, level one's winning height, yet free flight
        // keeps PLAYING.
        Assert.Equal(200f, P.transform.position.y);
        Assert.Equal(GAME_STATE.PLAYING, State);
    }
}
