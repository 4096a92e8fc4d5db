/*
 * Drives the plane-picker screen. One child of AirPlanePar is shown at a time, and the left and
 * right buttons step the shared index through them. The three children of Img_Choose show whether
 * the viewed plane is the current choice (child 0), unlocked but not chosen (child 1) or locked
 * (child 2). The saved Data from Save.LoadPlaneJson supplies the starting plane and the per-plane
 * flags, where true means usable. Choosing writes the index to both Common.cur_AirPlane and the
 * save; a locked plane instead calls into the Android activity, and UnlockAirplane unlocks and
 * selects whatever index is on screen when it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectAirPlane : MonoBehaviour
{
    public Transform AirPlanePar;
    public GameObject Btn_Left_Go;
    public GameObject Btn_Right_Go;
    public Transform Img_Choose;
    public GameObject Pan_Mode;

    /// <summary>
    /// Position of the plane now shown, used as a child index into AirPlanePar and into
    /// plane_lock_data.
    /// </summary>
    private int index;
    // Use this for initialization
    void Start()
    {
        index = Save.LoadPlaneJson().cur_plane;
        Common.cur_AirPlane = index;
        AirPlanePar.GetChild(index).gameObject.SetActive(true);
        // Only one arrow is hidden: a plane at the last child index hides the right one, otherwise
        // index 0 hides the left. The saved plane is by definition current, so the badge starts on
        // child 0.
        if (index >= AirPlanePar.childCount - 1)
        {
            Btn_Right_Go.SetActive(false);
        }
        else if (index <= 0)
        {
            Btn_Left_Go.SetActive(false);
        }
        Img_Choose.GetChild(0).gameObject.SetActive(true);
        Img_Choose.GetChild(1).gameObject.SetActive(false);
        Img_Choose.GetChild(2).gameObject.SetActive(false);
    }

    public void Btn_Left()
    {
        // Stepping left always leaves a plane to the right, so the right arrow is shown again
        // before the old plane is hidden and the new one shown.
        Btn_Right_Go.SetActive(true);
        AirPlanePar.GetChild(index).gameObject.SetActive(false);
        index--;
        AirPlanePar.GetChild(index).gameObject.SetActive(true);
        if (index <= 0)
        {
            Btn_Left_Go.SetActive(false);
        }
        // Badge order matters: the current plane wins even though its flag is also true, then the
        // saved flag decides between unlocked and locked.
        if (index == Common.cur_AirPlane)
        {
            Img_Choose.GetChild(0).gameObject.SetActive(true);
            Img_Choose.GetChild(1).gameObject.SetActive(false);
            Img_Choose.GetChild(2).gameObject.SetActive(false);
        }
        else if(Save.LoadPlaneJson().plane_lock_data[index])
        {
            Img_Choose.GetChild(0).gameObject.SetActive(false);
            Img_Choose.GetChild(1).gameObject.SetActive(true);
            Img_Choose.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            Img_Choose.GetChild(0).gameObject.SetActive(false);
            Img_Choose.GetChild(1).gameObject.SetActive(false);
            Img_Choose.GetChild(2).gameObject.SetActive(true);
        }
       
    }
    public void Btn_Right()
    {
        Btn_Left_Go.SetActive(true);
        AirPlanePar.GetChild(index).gameObject.SetActive(false);
        index++;
        AirPlanePar.GetChild(index).gameObject.SetActive(true);
        // The right limit here is the fixed index 5, not childCount: stepping from 4 to 5 hides
        // the arrow.
        if (index >= 5)
        {
            Btn_Right_Go.SetActive(false);
        }
        if (index == Common.cur_AirPlane)
        {
            Img_Choose.GetChild(0).gameObject.SetActive(true);
            Img_Choose.GetChild(1).gameObject.SetActive(false);
            Img_Choose.GetChild(2).gameObject.SetActive(false);
        }
        else if (Save.LoadPlaneJson().plane_lock_data[index])
        {
            Img_Choose.GetChild(0).gameObject.SetActive(false);
            Img_Choose.GetChild(1).gameObject.SetActive(true);
            Img_Choose.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            Img_Choose.GetChild(0).gameObject.SetActive(false);
            Img_Choose.GetChild(1).gameObject.SetActive(false);
            Img_Choose.GetChild(2).gameObject.SetActive(true);
        }
    }
    public void Btn_Choose()
    {
        // Choosing the plane that is already current does nothing, not even the click sound.
        if (Common.cur_AirPlane == index)
        {return;}

        if (!Save.LoadPlaneJson().plane_lock_data[index])
        {
             // A locked plane is not selected here; the native activity's UnlockAirplane method is
             // invoked through the Unity player bridge and nothing else changes.
             using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
             {       
                 using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                 {
                     obj_Activity.Call("UnlockAirplane");
                 }
             }
        }
        else
        {
            SoundManager.Instance.PlaySound("Button");
            // The choice is kept in two places, the static Common.cur_AirPlane for this session
            // and cur_plane in the save for the next launch.
            Common.cur_AirPlane = index;
            Data data = Save.LoadPlaneJson();
            data.cur_plane = index;
            Save.SavePlaneJson(data);

            Img_Choose.GetChild(0).gameObject.SetActive(true);
            Img_Choose.GetChild(1).gameObject.SetActive(false);
            Img_Choose.GetChild(2).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Marks the plane at the current index as unlocked and selects it in the save and in
    /// Common.cur_AirPlane, then shows the current badge; index is read at call time, so it acts on
    /// whichever plane is on screen then.
    /// </summary>
    public void UnlockAirplane()
    {
        Debug.Log("观看视频解锁飞机");
        Data data = Save.LoadPlaneJson();
        data.plane_lock_data[index] = true;
        data.cur_plane = index;
        Save.SavePlaneJson(data);
        Common.cur_AirPlane = index;

        Img_Choose.GetChild(0).gameObject.SetActive(true);
        Img_Choose.GetChild(1).gameObject.SetActive(false);
        Img_Choose.GetChild(2).gameObject.SetActive(false);
    }
    public void Btn_BackHome()
    {
        SceneManager.LoadScene("Main");
    }
    public void Btn_SeletLv()
    {
        SoundManager.Instance.PlaySound("Button");
        // game_mode is set on GameController before the scene load so the loaded scene can read
        // it.
        GameController.Instance.game_mode = GAME_MODE.GAME_LV;
        SceneManager.LoadScene("SelectLv");
    }
    public void Btn_Freedom()
    {
        SoundManager.Instance.PlaySound("Button");
        GameController.Instance.game_mode = GAME_MODE.GAME_FREE;
        SceneManager.LoadScene("Freedom");
    }

    public void Btn_CloseMode()
    {
        Pan_Mode.SetActive(false);
    }
    public void Btn_OpenMode()
    {
        Pan_Mode.SetActive(true);
    }
}
