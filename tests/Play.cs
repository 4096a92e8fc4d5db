using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from the splash scene as the example does, with the scripts' statics as at launch.
static class Play
{
    public static void Boot(bool sound = true)
    {
        File.Delete(Path.Combine(Application.persistentDataPath, Save.save_path));
        Engine.Reset();
        Common.cur_lv = 10;
        Common.is_CN = true;
        Common.is_play_sound = sound;
        Common.cur_AirPlane = 0;
        Scenes.Register();
        SceneManager.LoadScene("sphla");
        Scenes.Run(0.1f);
    }

    public static void Unlock(params int[] levels)
    {
        Data d = Save.LoadPlaneJson();
        foreach (int lv in levels) d.level_lock_data[lv - 1] = true;
        Save.SavePlaneJson(d);
    }

    public static void PlaneChoice()
    {
        Scenes.main.btn_start();
        Scenes.Run(0.1f);
    }

    public static void LevelChoice()
    {
        PlaneChoice();
        Scenes.selectAirPlane.Btn_SeletLv();
        Scenes.Run(0.1f);
    }

    public static void Free()
    {
        PlaneChoice();
        Scenes.selectAirPlane.Btn_Freedom();
        Scenes.Run(0.1f);
    }

    /// <summary>Through Start, level mode and the level choice into level lv, taken as unlocked.</summary>
    public static void Level(int lv)
    {
        Unlock(lv);
        LevelChoice();
        Scenes.selectLv.SelectLevel(lv);
        Scenes.Run(0.1f);
    }

    public static bool Shown(Transform t, int child) { return t.GetChild(child).gameObject.activeSelf; }
}
