/*
 * Runs the title screen: it starts loading the SelectAirPlane scene in the background, plays menu
 * music, and handles start, exit, language and sound buttons. The sound Transform holds two child
 * icons, child 0 shown when sound is on and child 1 when off. The start and exit buttons also
 * notify the Android activity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    public AsyncOperation async;
    public Transform sound;
    private void Start()
    {
        async = SceneManager.LoadSceneAsync("SelectAirPlane");
        // Holding activation lets the scene load while the menu stays up; btn_start releases it.
        async.allowSceneActivation = false;
        if(!Common.is_play_sound)
        {
            sound.GetChild(0).gameObject.SetActive(false);
            sound.GetChild(1).gameObject.SetActive(true);
        }
        SoundManager.Instance.PlayMusic();
    }
    public void btn_start()
    {
        async.allowSceneActivation = true;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StartGame");
            }
        }
    }

    public void btn_exit()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ExitGame");
            }
        }
    }

    public void Btn_ChangeLanguage(Transform btn)
    {
        btn.GetChild(0).gameObject.SetActive(!btn.GetChild(0).gameObject.activeSelf);
        btn.GetChild(1).gameObject.SetActive(!btn.GetChild(1).gameObject.activeSelf);
    }
    public void Btn_CN(Transform btn)
    {
        Common.is_CN = true;

        btn.GetChild(0).gameObject.SetActive(false);
        btn.GetChild(1).gameObject.SetActive(false);
        // Requires a ChangeLanguage component on this same object to re-swap the menu images to
        // the chosen language.
        GetComponent<ChangeLanguage>().change();


    }
    public void Btn_EN(Transform btn)
    {
        Common.is_CN = false;

        btn.GetChild(0).gameObject.SetActive(false);
        btn.GetChild(1).gameObject.SetActive(false);
        GetComponent<ChangeLanguage>().change();


    }
    public void Btn_Sound()
    {
        // The flag is global, so Plane also reads it when a round starts to silence its engine.
        Common.is_play_sound = !Common.is_play_sound;
        sound.GetChild(0).gameObject.SetActive(Common.is_play_sound);
        sound.GetChild(1).gameObject.SetActive(!Common.is_play_sound);
        if (Common.is_play_sound)
        {
            SoundManager.Instance.PlayMusic();
        }
        else SoundManager.Instance.StopMusic();
    }
}
