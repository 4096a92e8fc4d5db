/*
 * Runs the in-game HUD: level and task labels from Common, the pause panel, a sound toggle, and
 * the game-over panel with its next, restart and home buttons. Awake stores the scene's component
 * in the static field that other scripts reach through Instance. Pausing sets Time.timeScale to 0,
 * and every path that resumes or leaves the scene sets it back to 1, because the value outlives a
 * scene load. The scene that a restart or next loads depends on GameController's game_mode and
 * game_state and on Common.cur_lv.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public GameObject Pause_panel;
    public Text tex_lv;
    public Text tex_mssion;
    public Text tex_time_title;
    public Text text_pause_title;
    static UIManager instance;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            { instance = new UIManager(); }
            return UIManager.instance;
        }}


    public Sprite Spr_Win;
    public Sprite Spr_Lose;
    public Sprite EN_Spr_Win;
    public Sprite EN_Spr_Lose;
    public GameObject Panel_GameOver;
    // Use this for initialization

    void Awake()
    {
        UIManager.instance = this;
    }
    void Start()
    {
        // sound child 0 is the on icon and child 1 the off icon; Btn_Sound flips them together
        // with Common.is_play_sound.
        if (!Common.is_play_sound)
        {
            sound.GetChild(0).gameObject.SetActive(false);
            sound.GetChild(1).gameObject.SetActive(true);
        }
        if (GameController.Instance.game_mode == GAME_MODE.GAME_FREE)
        {
            tex_lv.gameObject.SetActive(false);
            tex_mssion.gameObject.SetActive(false);
        }
        // The labels are filled even in free mode, where they are hidden, so Common.cur_lv must be
        // at least 1 there too; English text then overwrites the defaults.
        tex_lv.text = "第 " + Common.cur_lv + " 关";
        tex_mssion.text = "任务：" + Common.game_text[Common.cur_lv - 1];

        if (!Common.is_CN)
        {
            tex_lv.text = "LV  " + Common.cur_lv;
            tex_mssion.text = "Task：" + Common.en_game_text[Common.cur_lv - 1];
            tex_time_title.text= "The countdown";
            text_pause_title.text = "Pause";
        }
    }

    public void Btn_Pause()
    {
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))

            {
                obj_Activity.Call("Btn_Pause");
            }
        }
        SoundManager.Instance.PlaySound("Button");
        // A time scale of 0 halts deltaTime-driven motion while the pause panel is up; Btn_Resume
        // undoes it.
        Time.timeScale = 0;
        Pause_panel.SetActive(true);
    }

    public void Btn_Sound()
    {
        if (sound.GetChild(0).gameObject.activeSelf)
        {
            sound.GetChild(0).gameObject.SetActive(false);
            sound.GetChild(1).gameObject.SetActive(true);
            Common.is_play_sound = false;
            // Besides the flag, the plane's own AudioSource is stopped or restarted directly.
            Plane.Instance.GetComponent<AudioSource>().Stop();
        }
        else
        {
            sound.GetChild(0).gameObject.SetActive(true);
            sound.GetChild(1).gameObject.SetActive(false);
            Common.is_play_sound = true;
            Plane.Instance.GetComponent<AudioSource>().Play();
        }
        
    }
    public void Btn_BackHome()
    {
        // Any running effect is stopped first, and then the click is played.
        SoundManager.Instance.StopSound();
        SoundManager.Instance.PlaySound("Button");
        Time.timeScale = 1;
        SceneManager.LoadScene("Main");
    }
    public void Btn_Resume()
    {
        Time.timeScale = 1;
        SoundManager.Instance.PlaySound("Button");
        Pause_panel.SetActive(false);
    }
    public void Btn_Restart()
    {
        
        SoundManager.Instance.StopSound();

        SoundManager.Instance.PlaySound("Button");
        Time.timeScale = 1;
        if (GameController.Instance.game_mode == GAME_MODE.GAME_LV)
        {
            SceneManager.LoadScene("Game");
        }
        else
        {
            SceneManager.LoadScene("Freedom");
        }
    }

    public GameObject Btn_Next_GO;
    public void Btn_Next()
    {
        // After a loss the button asks the Android activity to run UnlockLv instead of moving on;
        // otherwise it behaves like JumpLv. For example, with 10 task texts, cur_lv 10 goes to
        // Main and cur_lv 4 loads Game as level 5.
        if (GameController.Instance.game_state == GAME_STATE.LOSE)
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))

            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("UnlockLv");
                }
            }
            
        }else{
            SoundManager.Instance.StopSound();
            SoundManager.Instance.PlaySound("Button");
            Time.timeScale = 1;
            if (Common.cur_lv >= Common.game_text.Length)
            { SceneManager.LoadScene("Main"); }
            else
            {
                Common.cur_lv++;
                SceneManager.LoadScene("Game");
            }
        } 
    }
        
    /// <summary>
    /// As Btn_Next after a win: Main after the last level, otherwise cur_lv moves on by one.
    /// </summary>
    public void JumpLv()
    {
        SoundManager.Instance.StopSound();
        SoundManager.Instance.PlaySound("Button");
        Time.timeScale = 1;
        if (Common.cur_lv >= Common.game_text.Length)
        { SceneManager.LoadScene("Main"); return; }
        Common.cur_lv++;
        SceneManager.LoadScene("Game");
    }
    public Transform sound;
    /// <summary>
    /// Result of the last GameOver call, kept on the instance.
    /// </summary>
    bool is_win;
    public void GameOver(bool _is_win)
    {
        is_win = _is_win;
        Panel_GameOver.SetActive(true);
        // The win or lose sprite is set first and replaced by the English one when Common.is_CN is
        // false.
        Panel_GameOver.transform.GetComponent<Animator>().Play("scale");
        if (is_win)
        {
            Panel_GameOver.transform.GetComponent<Image>().sprite = Spr_Win;
        }
        else
        {
            Panel_GameOver.transform.GetComponent<Image>().sprite = Spr_Lose;
        }
        if (!Common.is_CN)
        {
            if (is_win)
            {Panel_GameOver.transform.GetComponent<Image>().sprite = EN_Spr_Win;}
            else
            { Panel_GameOver.transform.GetComponent<Image>().sprite = EN_Spr_Lose; }
        }
        // Next is hidden only when cur_lv is exactly 10.
        if(Common.cur_lv==10)
        {
            Btn_Next_GO.SetActive(false);
        }
    }
}
