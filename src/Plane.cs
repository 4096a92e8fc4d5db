/*
 * Flies the player's plane each frame as a state machine: STAY rolls forward until 5 units/s, FLY
 * steers from the joystick and speed slider, OVER keeps drifting after the last score point, and
 * FALLING dives with no control. Steering values ease toward targets from JoyStick.stickPos or the
 * slider instead of jumping. The tail of Update drives the speedometer and burns fuel in every
 * state but FALLING.
 */
using UnityEngine;
using UnityEngine.UI;
public enum PLANE_STATE
{
    STAY,//站着
    FLY,//飞
    OVER,
    FALLING

}
/// <summary>
/// 玩家控制的飞机控制类（不断的是的飞机向前飞）
/// </summary>
public class Plane : MonoBehaviour
{
    private static Plane instance;
    public static Plane Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Plane();
            }
            return instance;
        }
    }
    /// <summary>
    /// Set to FALLING by GameTime when time runs out and by Update on low fuel or speed; set to
    /// OVER by OpenNextScorePoint.
    /// </summary>
    public PLANE_STATE plane_state = PLANE_STATE.STAY;

    /// <summary>
    /// Divides forward speed into fuel burned per second: at full speed 25 that is 0.125 per
    /// second.
    /// </summary>
    [HideInInspector]
    private float oil_reduced = 200f;


    //飞机上下角度
    private float cur_up_angle;
    private const float Max_Up_Angle = 40f;
    //飞机左右角度
    private float cur_turn_angle;
    private const float Max_Turn_Angle = 60f;

    //当前的飞机前进速度
    float cur_forward_speed;
    //飞机的最大前进速度  
    const float Max_forward_Speed = 25f;

    //水平方向速度（飞机左右移动速度）
    float cur_turn_speed;
    //飞机左右移动的最大速度
    const float Max_turn_Speed = 10f;

    //垂直方向速度（飞机垂直移动速度）
    float cur_up_speed;
    //飞机垂直方向可移动的最大的速度
    const float Max_up_Speed = 5f;

    //飞机头部最后的指向
    float turn_angle;

    /// <summary>
    /// Ramp factors from 0 to 1 at rate 4 per second, full in 0.25 s, softening pitch and roll when
    /// the stick reverses; the up/down pair drives pitch, left/right drives roll.
    /// </summary>
    float up_speed_mul;
    float down_speed_mul;
    float left_speed_mul;
    float right_speed_mul;

    public Transform plane;

    public JoyStick joystick;
    public Slider speed_slider;

    public Transform AddScore;



    [HideInInspector]
    public Transform score_point_par;
    /// <summary>
    /// Score points still to pass; stays 1 when the level has no Level_N group, so the first passed
    /// point wins.
    /// </summary>
    [HideInInspector]
    public int pass_score_point_count=1;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        if (GameController.Instance.game_mode == GAME_MODE.GAME_FREE)
        {
            Common.cur_lv = 1;
        }
        transform.GetChild(Common.cur_AirPlane).gameObject.SetActive(true);
        GameController.Instance.InitGame();
        cur_up_angle = plane.rotation.x;
        turn_angle = transform.localEulerAngles.y;
        // Enables only the current level's score point group and counts its children as the points
        // to pass.
        if (AddScore != null && AddScore.Find("Level_" + Common.cur_lv))
        {
            AddScore.Find("Level_" + Common.cur_lv).gameObject.SetActive(true);

            score_point_par = AddScore.Find("Level_" + Common.cur_lv);
            pass_score_point_count = score_point_par.childCount;
        }
        if (!Common.is_play_sound) GetComponent<AudioSource>().Stop();
        SoundManager.Instance.StopMusic();
    }

    public AudioClip planesound;
    private void Update()
    {
        switch (plane_state)
        {
            case PLANE_STATE.STAY:
                transform.Translate(0f, 0f, cur_forward_speed * Time.deltaTime);
                // At 5 units/s the plane lifts into FLY and plays the engine clip once.
                if (cur_forward_speed >= 5f)
                {
                    plane_state = PLANE_STATE.FLY;
                    GetComponent<AudioSource>().clip = planesound;
                    GetComponent<AudioSource>().PlayOneShot(planesound);
                }
                break;
            // Holds the last lateral and vertical speeds without easing, so the plane glides on
            // after the final point.
            case PLANE_STATE.OVER:

                transform.Translate(cur_turn_speed * Time.deltaTime,
                                      cur_up_speed * Time.deltaTime,
                                      cur_forward_speed * Time.deltaTime);
                break;
            // Each block eases a value toward its stick target, snapping once within 0.1. Lateral
            // speed moves 2 units/s toward 10 × stickPos.x, so full right from rest takes 5 s.
            case PLANE_STATE.FLY:
                //摇杆向左------向左飞
                //摇杆向右------向右飞
                if (Mathf.Abs(Cur_Max_Turn_Speed - cur_turn_speed) <= 0.1f)
                {
                    cur_turn_speed = Cur_Max_Turn_Speed;
                }
                else if (Cur_Max_Turn_Speed > cur_turn_speed)
                {
                    cur_turn_speed += Time.deltaTime * 2;
                }
                else
                {
                    cur_turn_speed -= Time.deltaTime * 2;
                }
                //摇杆向上------向下飞
                //摇杆向下------向上飞

                if (Mathf.Abs(Cur_Max_Up_Angle - cur_up_angle) <= 0.1f)
                {
                    cur_up_angle = Cur_Max_Up_Angle;
                }
                else if (Cur_Max_Up_Angle > cur_up_angle)
                {
                    // Pitch target is 40 × stickPos.y degrees, approached at 10°/s times the ramp
                    // factor; after a reversal that rate starts near zero and reaches 10°/s within
                    // 0.25 s.
                    if (up_speed_mul < 1)
                    {
                        up_speed_mul += Time.deltaTime * 4;
                        if (up_speed_mul >= 1) up_speed_mul = 1;
                    }
                    if (down_speed_mul > 0)
                    {
                        down_speed_mul -= Time.deltaTime * 4;
                        if (down_speed_mul <= 0f) down_speed_mul = 0f;
                    }
                    cur_up_angle += Time.deltaTime * Max_turn_Speed * up_speed_mul;
                }
                else
                {
                    if (down_speed_mul < 1)
                    {
                        down_speed_mul += Time.deltaTime * 4;
                        if (down_speed_mul >= 1) down_speed_mul = 1;
                    }
                    if (up_speed_mul > 0)
                    {
                        up_speed_mul -= Time.deltaTime * 4;
                        if (up_speed_mul <= 0f) up_speed_mul = 0f;
                    }
                    cur_up_angle -= Time.deltaTime * Max_turn_Speed * down_speed_mul;
                }
                // Roll target is 60 × stickPos.x degrees, approached at 20°/s with the left/right
                // ramp factors and applied below as negative z rotation.
                if (Mathf.Abs(Cur_Max_Turn_Angle - cur_turn_angle) <= 0.1f)
                {
                    cur_turn_angle = Cur_Max_Turn_Angle;
                }
                else if (Cur_Max_Turn_Angle > cur_turn_angle)
                {
                    if (left_speed_mul < 1)
                    {
                        left_speed_mul += Time.deltaTime * 4;
                        if (left_speed_mul >= 1) left_speed_mul = 1;
                    }
                    if (right_speed_mul > 0)
                    {
                        right_speed_mul -= Time.deltaTime * 4;
                        if (right_speed_mul <= 0f) right_speed_mul = 0f;
                    }
                    cur_turn_angle += Time.deltaTime * 20 * left_speed_mul;
                }
                else
                {
                    if (right_speed_mul < 1)
                    {
                        right_speed_mul += Time.deltaTime * 4;
                        if (right_speed_mul >= 1) right_speed_mul = 1;
                    }
                    if (left_speed_mul > 0)
                    {
                        left_speed_mul -= Time.deltaTime * 4;
                        if (left_speed_mul <= 0f) left_speed_mul = 0f;
                    }
                    cur_turn_angle -= Time.deltaTime * 20 * right_speed_mul;
                }
                //需要缓慢的上升、下降 
                //向下 -max_up_speed
                //向上 max_up_speed
                if (Mathf.Abs(Cur_Max_Up_Speed - cur_up_speed) <= 0.1f)
                {
                    cur_up_speed = Cur_Max_Up_Speed;
                }
                else if (Cur_Max_Up_Speed > cur_up_speed)
                {
                    // Vertical speed target is 5 × -stickPos.y, so pushing the stick up descends;
                    // it changes only 0.5 units/s per second, e.g. 10 s from level to full climb.
                    cur_up_speed += Time.deltaTime / 2;
                }
                else
                {
                    cur_up_speed -= Time.deltaTime / 2;
                }
                //飞机头部水平指向由摇杆水平方向设置
                turn_angle += joystick.stickPos.x * Time.deltaTime * 5f;
                // Pitch, heading and negated roll are rebuilt from the eased values each frame;
                // heading turns 5°/s at full sideways stick.
                transform.localEulerAngles = new Vector3(cur_up_angle, turn_angle, -cur_turn_angle);

                transform.Translate(cur_turn_speed * Time.deltaTime, cur_up_speed * Time.deltaTime, cur_forward_speed * Time.deltaTime);
                if (transform.position.y >= 200)
                    transform.position = new Vector3(transform.position.x, 200f, transform.position.z);
                    // Running out of fuel or dropping below 3 units/s stalls the plane; its engine
                    // source is disabled and a falling sound plays.
                    if (speedmeter.Instance.oil_num <= 0f||cur_forward_speed<3f)
                {
                    plane_state = PLANE_STATE.FALLING;
                    SoundManager.Instance.PlaySound("planelong");
                    GetComponent<AudioSource>().enabled = false;
                }

                // Level 1's goal is take-off: reaching local height 15 in level mode wins, and
                // GameWin ignores the repeats from later frames.
                if (Common.cur_lv == 1 && transform.localPosition.y >= 15f&&GameController.Instance.game_mode==GAME_MODE.GAME_LV)
                {
                    GameController.Instance.GameWin();
                }
                break;
            case PLANE_STATE.FALLING:
                // Downward speed grows 5 units/s each second while forward speed climbs to 25 and
                // pitch to 40°.
                cur_up_speed -= 5 * Time.deltaTime;
               
                if (cur_forward_speed <= Max_forward_Speed)
                {
                    cur_forward_speed += Max_forward_Speed * Time.deltaTime;
                }
                if (cur_up_angle <= Max_Up_Angle)
                {
                    cur_up_angle += Max_Up_Angle * Time.deltaTime;
                }
                transform.Translate(cur_turn_speed * Time.deltaTime, cur_up_speed * Time.deltaTime, cur_forward_speed * Time.deltaTime);
                transform.localEulerAngles = new Vector3(cur_up_angle, turn_angle, -cur_turn_angle);
                // Returns early so the speed easing, speedometer and fuel burn below do not run
                // while falling.
                return;
        }
        // Forward speed eases toward 25 × slider value, gaining 3 units/s per second and losing 2;
        // e.g. slider 0.6 gives a target of 15.
        if (Mathf.Abs(Cur_Max_Forward_Speed - cur_forward_speed) <= 0.1f)
        {
            cur_forward_speed = Cur_Max_Forward_Speed;
        }
        else if (Cur_Max_Forward_Speed > cur_forward_speed)
        {
            cur_forward_speed += Time.deltaTime * 3;
        }
        else
        {
            cur_forward_speed -= Time.deltaTime * 2;
        }
        // The speedometer shows ten times forward speed, e.g. 25 reads 250; fuel drops by speed /
        // 200 each second.
        speedmeter.Instance.UpdateSpeed((int)(cur_forward_speed * Max_turn_Speed));
        speedmeter.Instance.UpdateOil(-cur_forward_speed / oil_reduced * Time.deltaTime);

    }

    /// <summary>
    /// Counts a passed point; at zero the plane switches to OVER and the round is won, otherwise
    /// the next child is shown. With 3 children, the first pass shows child 1, the second child 2,
    /// the third wins.
    /// </summary>
    public void OpenNextScorePoint()
    {

        pass_score_point_count--;
        if (pass_score_point_count <= 0)
        {
            plane_state = PLANE_STATE.OVER;
            GameController.Instance.GameWin();
            return;
        }
        score_point_par.GetChild(score_point_par.childCount - pass_score_point_count).gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the unit direction on the x-z plane from the plane to the currently shown score
    /// point, using the same index as OpenNextScorePoint.
    /// </summary>
    public Vector2 GetNextPassDir()
    {
        Vector3 p = score_point_par.GetChild(score_point_par.childCount - pass_score_point_count).position;
        float x = p.x - transform.position.x;
        float y = p.z - transform.position.z;
        return new Vector2(x, y).normalized;
    }

    float Cur_Max_Forward_Speed
    {
        get
        {
            return Max_forward_Speed * speed_slider.value;
        }
    }
    /// <summary>
    /// 当前垂直方向的最大移动速度
    /// </summary>

    float Cur_Max_Up_Speed
    {
        get
        {
            return Max_up_Speed * (-joystick.stickPos.y);
        }
    }
    /// <summary>
    /// 当前水平方向的最大移动速度
    /// </summary>

    float Cur_Max_Turn_Speed
    {
        get
        {
            return Max_turn_Speed * joystick.stickPos.x;
        }
    }
    /// <summary>
    /// 当前垂直方向的最大移动角度
    /// </summary>

    float Cur_Max_Up_Angle
    {
        get
        {
            return (Max_Up_Angle * (joystick.stickPos.y));
        }
    }
    /// <summary>
    /// 当前水平方向的最大移动角度
    /// </summary>

    float Cur_Max_Turn_Angle
    {
        get
        {
            return (Max_Turn_Angle * joystick.stickPos.x);
        }
    }


}
