/*
 * Shows the level number, mission text and a per-second timer for the current level. Untimed
 * levels count up from zero; timed levels count down from game_time, and reaching zero stops the
 * timer and puts the plane into its falling state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTime : MonoBehaviour
{
    public Text tex_time;
    public Text tex_lv;
    public Text tex_mission;
    bool is_update = true;

    float game_time;
    int cur_time;
    private void Start()
    {
        if (Common.game_isShowTime[Common.cur_lv - 1] == false)
            tex_time.transform.parent.GetComponent<Text>().text = "时间";
        cur_time = Common.game_time[Common.cur_lv - 1];
        tex_time.text = cur_time + "";
        tex_lv.text = Common.cur_lv + "";
        tex_mission.text = Common.game_text[Common.cur_lv - 1];
        if (!Common.is_CN)
        {
            tex_mission.text = Common.en_game_text[Common.cur_lv - 1];
        }
    }
    private void Update()
    {
        if (!is_update) return;
        game_time += Time.deltaTime;
        // Ticks once per accumulated second; e.g. level 5 counts 45, 44, and so on down to 0.
        if (game_time >= 1f)
        {
            if (!Common.game_isShowTime[Common.cur_lv - 1])
            {
                cur_time++;
            }
            else
            {
                cur_time--;
                if (cur_time <= 0)
                {
                    is_update = false;
                    Plane.Instance.plane_state = PLANE_STATE.FALLING;
                }
            }
            game_time = 0f;
            tex_time.text = cur_time + "";
        }

    }
}
