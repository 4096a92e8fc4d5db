/*
 * Checks the menu scenes: splash to Main, the sound and language switches, plane choice and level
 * choice, and the replies the activity sends back through SendMessage. Each test starts with
 * Play.Boot, so the save file and the shared statics start fresh. Buttons are pressed by calling
 * their handlers directly, and a short Scenes.Run follows each one that loads a scene before the
 * scene name is read. Locked planes and levels are unlocked only when the activity's message
 * arrives, never by the button alone.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Resources keeps one object per file, so loading the same path again returns the very sprite
    /// the game loaded, and Assert.Same can compare by identity.
    /// </summary>
    static Sprite Spr(string path) { return Resources.Load<Sprite>(path); }

    [Fact]
    public void SplashMovesToMainAndGameControllerLivesOnWithBothSpriteSets()
    {
        Play.Boot();
        Assert.Equal("Main", SceneManager.sceneName);
        Assert.Equal(new[] { "ChangeLanguage" }, AndroidJavaObject.calls);
        GameController controller = GameController.Instance;
        Play.PlaneChoice();
        Assert.Equal("SelectAirPlane", SceneManager.sceneName);
        // Unity object truth test: the controller is still alive after the scene change.
        Assert.True(controller);
        Assert.Same(controller, GameController.Instance);
        // Find_Spr chooses the CN or EN folder from Common.is_CN at the moment of the call, so
        // switching the flag changes the next answer.
        Assert.Same(Spr("CN/title"), controller.Find_Spr("title"));
        Common.is_CN = false;
        Assert.Same(Spr("EN/title"), controller.Find_Spr("title"));
    }

    // Also: with sound off music does not start
    [Fact]
    public void TitleScreenPreloadsPlaneChoiceAndTellsTheActivityStartAndExit()
    {
        Play.Boot();
        Assert.True(SoundManager.Instance.MusicPlayer.gameObject.activeSelf);
        // Exit reports ExitGame to the activity but the scene stays Main.
        Scenes.main.btn_exit();
        Scenes.Run(1f);
        Assert.Equal("Main", SceneManager.sceneName);
        Play.PlaneChoice();
        Assert.Equal(new[] { "ChangeLanguage", "ExitGame", "StartGame" }, AndroidJavaObject.calls);
        Assert.Equal("SelectAirPlane", SceneManager.sceneName);

        // Booting with sound off must leave music inactive and the sound button showing its second
        // child.
        Play.Boot(sound: false);
        Assert.False(SoundManager.Instance.MusicPlayer.gameObject.activeSelf);
        Assert.False(Play.Shown(Scenes.main.sound, 0));
        Assert.True(Play.Shown(Scenes.main.sound, 1));
    }

    [Fact]
    public void LanguageChoicesSwapTheScreensImagesAndTheActivityAnswerSetsIt()
    {
        Play.Boot();
        Image[] images = Scenes.main.GetComponent<ChangeLanguage>().img_arr;
        Transform btn = Scenes.languageButton;
        // Each press of the language button toggles both of its choice children together.
        Scenes.main.Btn_ChangeLanguage(btn);
        Assert.True(Play.Shown(btn, 0) && Play.Shown(btn, 1));
        Scenes.main.Btn_ChangeLanguage(btn);
        Assert.False(Play.Shown(btn, 0) || Play.Shown(btn, 1));

        Scenes.main.Btn_ChangeLanguage(btn);
        Scenes.main.Btn_EN(btn);
        Assert.False(Common.is_CN);
        Assert.False(Play.Shown(btn, 0) || Play.Shown(btn, 1));
        // Every listed image takes the sprite with its own name from the EN folder.
        Assert.All(images, i => Assert.Same(Spr("EN/" + i.name), i.sprite));
        Scenes.main.Btn_CN(btn);
        Assert.True(Common.is_CN);
        Assert.All(images, i => Assert.Same(Spr("CN/" + i.name), i.sprite));

        // The activity's answer arrives as onChangeLanguage with a bool, true meaning Chinese.
        GameController.Instance.gameObject.SendMessage("onChangeLanguage", false);
        Assert.False(Common.is_CN);
        GameController.Instance.gameObject.SendMessage("onChangeLanguage", true);
        Assert.True(Common.is_CN);
    }

    [Fact]
    public void SoundSwitchOnMainAndInFlight()
    {
        Play.Boot();
        Scenes.main.Btn_Sound();
        Assert.False(Common.is_play_sound);
        Assert.False(Play.Shown(Scenes.main.sound, 0));
        Assert.True(Play.Shown(Scenes.main.sound, 1));
        Assert.False(SoundManager.Instance.MusicPlayer.gameObject.activeSelf);
        Scenes.main.Btn_Sound();
        Assert.True(SoundManager.Instance.MusicPlayer.gameObject.activeSelf);
        // The third press leaves sound off, so the level below starts mute and plays nothing.
        Scenes.main.Btn_Sound();

        Play.Level(1);
        Assert.Empty(SoundManager.Instance.SoundPlayer.played);
        UIManager ui = UIManager.Instance;
        Assert.True(Play.Shown(ui.sound, 1));
        AudioSource engine = Scenes.plane.GetComponent<AudioSource>();
        ui.Btn_Sound();
        Assert.True(Common.is_play_sound);
        Assert.True(Play.Shown(ui.sound, 0));
        // Turning sound on in flight starts the engine sound at once; turning it off stops it.
        Assert.True(engine.isPlaying);
        ui.Btn_Sound();
        Assert.True(Play.Shown(ui.sound, 1));
        Assert.False(engine.isPlaying);
        ui.Btn_Pause();
        // Pausing while mute still plays no sound.
        Assert.Empty(SoundManager.Instance.SoundPlayer.played);
    }

    [Fact]
    public void PlaneChoiceShowsOneModelAndOnlyTheActivityAnswerUnlocksALockedPlane()
    {
        Play.Boot();
        Play.PlaneChoice();
        SelectAirPlane s = Scenes.selectAirPlane;
        // Exactly one of the three badge children is shown; its index gives the name, in the order
        // chosen, unlocked, locked.
        string Badge() { return new[] { "chosen", "unlocked", "locked" }[Enumerable.Range(0, 3).Single(i => Play.Shown(s.Img_Choose, i))]; }
        int Model() { return Enumerable.Range(0, 6).Single(i => Play.Shown(s.AirPlanePar, i)); }
        Assert.Equal((0, "chosen", false, true), (Model(), Badge(), s.Btn_Left_Go.activeSelf, s.Btn_Right_Go.activeSelf));

        s.Btn_Right();
        Assert.Equal((1, "locked", true), (Model(), Badge(), s.Btn_Left_Go.activeSelf));
        // Choosing a locked plane only asks the activity; badge, save and the current plane stay
        // as they were.
        s.Btn_Choose();
        Assert.Equal("UnlockAirplane", AndroidJavaObject.calls.Last());
        Assert.Equal("locked", Badge());
        Assert.False(Save.LoadPlaneJson().plane_lock_data[1]);
        Assert.Equal(0, Common.cur_AirPlane);

        // The UnlockAirplane reply unlocks plane 1, selects it and saves both facts.
        s.gameObject.SendMessage("UnlockAirplane");
        Assert.Equal("chosen", Badge());
        Assert.Equal(1, Common.cur_AirPlane);
        Assert.True(Save.LoadPlaneJson().plane_lock_data[1]);
        Assert.Equal(1, Save.LoadPlaneJson().cur_plane);

        s.Btn_Left();
        Assert.Equal((0, "unlocked", false), (Model(), Badge(), s.Btn_Left_Go.activeSelf));
        s.Btn_Choose();
        Assert.Equal("chosen", Badge());
        Assert.Equal(0, Save.LoadPlaneJson().cur_plane);
        // Five presses right from plane 0 reach plane 5, the last, so the right arrow hides.
        for (int i = 0; i < 5; i++) s.Btn_Right();
        Assert.Equal((5, "locked", false), (Model(), Badge(), s.Btn_Right_Go.activeSelf));

        s.Btn_BackHome();
        Scenes.Run(0.1f);
        Assert.Equal("Main", SceneManager.sceneName);
    }

    [Fact]
    public void ModePanelOpensAndLeadsToLevelsOrFreeFlight()
    {
        Play.Boot();
        Play.PlaneChoice();
        Scenes.selectAirPlane.Btn_OpenMode();
        Assert.True(Scenes.selectAirPlane.Pan_Mode.activeSelf);
        Scenes.selectAirPlane.Btn_CloseMode();
        Assert.False(Scenes.selectAirPlane.Pan_Mode.activeSelf);
        Scenes.selectAirPlane.Btn_Freedom();
        Scenes.Run(0.1f);
        Assert.Equal(("Freedom", GAME_MODE.GAME_FREE), (SceneManager.sceneName, GameController.Instance.game_mode));

        Play.Boot();
        Play.LevelChoice();
        Assert.Equal(("SelectLv", GAME_MODE.GAME_LV), (SceneManager.sceneName, GameController.Instance.game_mode));
    }

    [Fact]
    public void LevelChoiceShowsTasksAndOnlyTheActivityAnswerUnlocksALockedLevel()
    {
        Play.Boot();
        Common.is_CN = false;
        Play.LevelChoice();
        SelectLv s = Scenes.selectLv;
        // Tiles are zero-based children, so level lv is child lv-1, and a tile's task text is its
        // child 1.
        Image Tile(int lv) { return s.pan_selectLv.GetChild(lv - 1).GetComponent<Image>(); }
        string Task(int lv) { return s.pan_selectLv.GetChild(lv - 1).GetChild(1).GetComponent<Text>().text; }
        // Level 1, unlocked at start, shows Img_lock, while locked level 2 shows another sprite.
        Assert.Same(s.Img_lock, Tile(1).sprite);
        Assert.NotSame(s.Img_lock, Tile(2).sprite);
        Assert.Equal("Task：To cross three scoring points in time", Task(6));
        // An eleventh tile exists beyond the ten saved levels and carries only a placeholder text.
        Assert.Equal("Stay tuned for", Task(11));

        // Selecting tile 11 makes no activity call, while locked level 2 only asks for UnlockLv
        // and stays on SelectLv.
        s.SelectLevel(11);
        s.SelectLevel(2);
        Scenes.Run(0.1f);
        Assert.Equal("SelectLv", SceneManager.sceneName);
        Assert.Equal(new[] { "ChangeLanguage", "StartGame", "UnlockLv" }, AndroidJavaObject.calls);
        Assert.False(Save.LoadPlaneJson().level_lock_data[1]);

        // The UnlockLv reply unlocks level 2, saved at index 1, and only then does selecting it
        // load Game.
        s.gameObject.SendMessage("UnlockLv");
        Assert.Same(s.Img_lock, Tile(2).sprite);
        Assert.True(Save.LoadPlaneJson().level_lock_data[1]);
        s.SelectLevel(2);
        Scenes.Run(0.1f);
        Assert.Equal(("Game", 2), (SceneManager.sceneName, Common.cur_lv));

        Play.Boot();
        Play.LevelChoice();
        // In the default Chinese the first tile's task text is in Chinese.
        Assert.Equal("任务：成功起飞", Scenes.selectLv.pan_selectLv.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Scenes.selectLv.Btn_BackHome();
        Scenes.Run(0.1f);
        Assert.Equal("Main", SceneManager.sceneName);
    }
}
