/*
 * Builds the level grid from the save and the Common text tables, and starts a level or asks the
 * Android activity to unlock it. Levels are 1-based in Common.cur_lv and in the button argument,
 * but 0-based in level_lock_data and the grid's children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectLv : MonoBehaviour
{
    public Transform pan_selectLv;
    public Sprite Img_lock;
    // Use this for initialization
    void Start()
    {
        Data data = Save.LoadPlaneJson();
        // The last child is left out of the loop and only gets its English label set, so it needs
        // no save flag or task text; a true flag swaps in the Img_lock sprite.
        for (int i = 0; i < pan_selectLv.childCount - 1; i++)
        {
            if (data.level_lock_data[i])
            {pan_selectLv.GetChild(i).GetComponent<Image>().sprite = Img_lock;}
            
            if (Common.is_CN)
            { pan_selectLv.GetChild(i).GetChild(1).GetComponent<Text>().text = "任务：" + Common.game_text[i]; }
            else
            {
                pan_selectLv.GetChild(i).GetChild(1).GetComponent<Text>().text = "Task：" + Common.en_game_text[i]; 
            }
        }

        if (!Common.is_CN)
        {
            pan_selectLv.GetChild(pan_selectLv.childCount - 1).GetChild(1).GetComponent<Text>().text = "Stay tuned for";
        }
    }
    public void SelectLevel(int lab_lv)
    {
        if (lab_lv > Common.game_text.Length)
        {
            return;
        }
        Data data = Save.LoadPlaneJson();
        // cur_lv is set before the unlock check so UnlockLv later knows which level to change; for
        // example lab_lv 3 touches index 2.
        Common.cur_lv = lab_lv;
     
        if (!data.level_lock_data[lab_lv-1])
        {
            print("观看视频解锁第" + lab_lv + "关");
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))

            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("UnlockLv");
                }
            }
        }
        else
        {
            print(lab_lv);

            SceneManager.LoadScene("Game");
            SoundManager.Instance.PlaySound("Button");
        }
    }
    public void UnlockLv()
    {
        pan_selectLv.GetChild(Common.cur_lv - 1).GetComponent<Image>().sprite = Img_lock;

        Data data = Save.LoadPlaneJson();
        data.level_lock_data[Common.cur_lv-1] = true;
        Save.SavePlaneJson(data);
    }
    public void Btn_BackHome()
    {
        SceneManager.LoadScene("Main");
    }
}
