// Plays the game as a new player would. No argument: level 1. N: level N if the saved progress
// has it unlocked. free: free flight until the plane meets the ground.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The default "1" takes the level path; an argument that is neither free nor a number throws in
// int.Parse, but only when level selection is reached, after the menus have played.
string choice = args.Length > 0 ? args[0] : "1";
// The scripts' own logs go to the player log, as on the device.
string log = Path.Combine(Application.persistentDataPath, "Player.log");
Console.SetError(new StreamWriter(log) { AutoFlush = true });
Console.WriteLine("(the scripts' logs: " + log + ")");
Scenes.verbose = true;
Scenes.Register();
// LoadScene only records the name; the scene is built during the first frame that Run plays, and
// the same 0.5 s (about 30 frames) also gives its scripts their Awake and Start.
SceneManager.LoadScene("sphla");
Scenes.Run(0.5f);

Console.WriteLine("> language: EN");
Scenes.main.Btn_ChangeLanguage(Scenes.languageButton);
Scenes.main.Btn_EN(Scenes.languageButton);
// Each title image built by Scenes starts on its CN sprite, so a match with the EN resource of the
// same name shows that the language handlers swapped it.
foreach (Image img in Scenes.main.GetComponent<ChangeLanguage>().img_arr)
    Console.WriteLine("  image {0}: {1} sprite", img.name, img.sprite == Resources.Load<Sprite>("EN/" + img.name) ? "EN" : "CN");
Console.WriteLine("> Start");
Scenes.main.btn_start();
Scenes.Run(0.5f);

ShowPlane();
SelectAirPlane planes = Scenes.selectAirPlane;
// The tuple order fixes the presses as right, choose, then left, and ShowPlane after each one
// prints the model, badges and arrows as they stand after it.
foreach (var (button, press) in new (string, Action)[] { ("right arrow", planes.Btn_Right), ("choose", planes.Btn_Choose), ("left arrow", planes.Btn_Left) })
{
    Console.WriteLine("> " + button);
    press();
    ShowPlane();
}
Console.WriteLine("> mode");
Scenes.selectAirPlane.Btn_OpenMode();
if (choice == "free")
{
    Console.WriteLine("> free flight");
    Scenes.selectAirPlane.Btn_Freedom();
    Scenes.Run(0.5f);
}
else
{
    Console.WriteLine("> level mode");
    Scenes.selectAirPlane.Btn_SeletLv();
    Scenes.Run(0.5f);
    // Scenes.BuildSelectLv makes eleven tiles, Lv_1 to Lv_10 and then Stay_tuned, and child 1 of
    // each is its task Text.
    for (int i = 0; i < 11; i++)
    {
        Transform tile = Scenes.selectLv.pan_selectLv.GetChild(i);
        Console.WriteLine("  {0} [{1}] {2}", tile.name, tile.GetComponent<Image>().sprite.name, tile.GetChild(1).GetComponent<Text>().text);
    }
    int lv = int.Parse(choice);
    Console.WriteLine("> level " + lv);
    Scenes.selectLv.SelectLevel(lv);
    Scenes.Run(0.5f);
    // The Run above is needed because a requested scene loads only at the next Engine.Frame; if
    // sceneName is still not Game after it, Game was not loaded.
    if (SceneManager.sceneName != "Game")
    {
        Console.WriteLine("Level " + lv + " is locked: the activity was asked to unlock it by video and answered nothing, so it stays locked.");
        return;
    }
}

Console.WriteLine("> full throttle");
Scenes.plane.speed_slider.value = 1f;
// The loop stops when plane_state leaves STAY or after 10 s, whichever comes first; the result is
// not checked, so the script goes on either way.
Scenes.RunUntil(() => Scenes.plane.plane_state != PLANE_STATE.STAY, 10f);
Console.WriteLine("> took off; stick pulled back");
// The knob goes 100 units below the stick's centre: (150, 150) becomes (150, 50).
Scenes.Drag(0f, -1f);
if (choice == "1")
{
    Scenes.RunUntil(() => GameController.Instance.game_state != GAME_STATE.PLAYING, 30f);
}
else
{
    Scenes.Run(2f);
    Console.WriteLine("> stick released");
    Scenes.Release();
    if (choice == "free")
    {
        Scenes.Run(10f);
        Console.WriteLine("> stick pushed forward");
        Scenes.Drag(0f, 1f);
    }
    // The stick is pushed forward only in free flight; all other levels go on with the stick
    // released, for up to 400 s of frames.
    Scenes.RunUntil(() => GameController.Instance.game_state != GAME_STATE.PLAYING, 400f);
}
Scenes.Run(2.5f);
UIManager ui = UIManager.Instance;
Console.WriteLine(ui.Panel_GameOver.activeSelf
    ? "Panel: " + ui.Panel_GameOver.GetComponent<Image>().sprite.name + (ui.Btn_Next_GO.activeSelf ? ", with Next" : "")
    : "No result yet.");

// With only AirPlane_2 and the chosen badge active and both arrows hidden, this prints "  plane 3
// of 6: chosen", since the plane numbers are child indexes plus one.
static void ShowPlane()
{
    SelectAirPlane s = Scenes.selectAirPlane;
    string shown = "", badge = "";
    for (int i = 0; i < 6; i++) shown += s.AirPlanePar.GetChild(i).gameObject.activeSelf ? " " + (i + 1) : "";
    for (int i = 0; i < 3; i++) badge += s.Img_Choose.GetChild(i).gameObject.activeSelf ? s.Img_Choose.GetChild(i).name : "";
    Console.WriteLine("  plane{0} of 6: {1}{2}{3}", shown, badge, s.Btn_Left_Go.activeSelf ? ", <" : "", s.Btn_Right_Go.activeSelf ? ", >" : "");
}
