/*
 * Holds static state shared across scenes: the selected level, language and sound flags, the
 * chosen plane, the last result, and per-level tables. Each table has ten entries and is read at
 * index cur_lv - 1, so level 1 uses entry 0.
 */
using UnityEngine;

public class Common
{
    public static int cur_lv = 10;
    public static bool is_CN = true;
    public static bool is_play_sound = true;

    public static int cur_AirPlane = 0;
    public static bool is_win = true;
    public static string[] game_text = new string[] { "成功起飞", "穿过一座山脉", "穿过一个记分点", "穿过三个记分点", "在规定时间内穿过一个记分点", "在规定时间内穿过三个记分点", "在油量不足的情况穿过两个记分点", "在油量不足的情况穿过五个记分点", "在规定时间内穿过八个记分点", "在规定时间内穿过十个记分点" };
    public static string[] en_game_text = new string[] { "Successful take-off", "Through a mountain range", "Go through a scoring point", "Through three scoring points", "To cross a scoring point in time", "To cross three scoring points in time", "Crossing two points in low fuel", "Go through the five points when you run low on fuel", "Go through eight points in the allotted time", "Go through ten points in the allotted time" };
    /// <summary>
    /// Seconds allowed per level; GameTime counts down from these where game_isShowTime is true,
    /// e.g. level 5 starts at 45.
    /// </summary>
    public static int[] game_time = new int[] { 0, 0, 0, 0, 45, 100, 0, 0, 250, 300 };
    public static bool[] game_isShowTime = new bool[] { false, false, false, false, true, true, false, false, true, true };
    public static float[] game_max_oil = new float[] { 10f, 10f, 10f, 10f, 10f, 10f, 15f, 30f, 30f, 40f };
    public static float[] game_oil = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 0.7f, 0.5f, 1f, 1f };

}
