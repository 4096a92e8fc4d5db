/*
 * Tracks fuel and shows speed on the HUD, and exposes the instance set in Awake through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class speedmeter : MonoBehaviour {
    static speedmeter instance;
    public static speedmeter Instance
    {
        get
        {
            if (instance == null)
            { instance = new speedmeter(); }
            return speedmeter.instance;
        }}

    void Awake()
    {
        speedmeter.instance = this;
        // The limit is set per level, and in level mode the start is a fraction of it: max 10 with
        // game_oil 0.5 gives 5, while free mode starts full.
        oil_max_num = Common.game_max_oil[Common.cur_lv - 1];
        if (GameController.Instance.game_mode == GAME_MODE.GAME_LV)
        {
            oil_num = oil_max_num * Common.game_oil[Common.cur_lv - 1];
        }
        else
        {
            oil_num = oil_max_num;
        }
    }
    public float oil_num;
    float oil_max_num = 10;
    public Image oil_spr;
    
    public Text tex_speed;
    public GameObject red_oil_go;
    public void UpdateOil(float _oil_num)
    {
        oil_num += _oil_num;
        oil_spr.fillAmount = oil_num/ oil_max_num;
        // At or below a fifth of the maximum, 2 of 10, the red warning is shown; nothing here
        // hides it again.
        if (oil_num <= oil_max_num/5)
        {
            red_oil_go.SetActive(true);
        }
    }
    public void UpdateSpeed(int _speed)
    {
        // Under 100 one zero is prefixed: 45 shows 045, and 7 shows 07.
        if (_speed < 100)
        {
            tex_speed.text = "0" + _speed;
        }
        else
        {
            tex_speed.text = _speed+"";
        }
    }
}
