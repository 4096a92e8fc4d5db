/*
 * Keeps one persistent controller that tracks whether the round is playing, won or lost, serves
 * language-specific sprites, and ends rounds. Awake must run first: it sets the static instance
 * and loads both sprite sets that Find_Spr searches. GameWin and GameLose act only while the state
 * is PLAYING, so the first outcome counts and later calls do nothing. Each notifies the Android
 * activity, changes sounds, disables the camera's follow script and calls UIManager.GameOver.
 */
using UnityEngine;

public enum GAME_STATE
{
    PLAYING,
    WIN,
    LOSE
}
public enum GAME_MODE
{
    GAME_LV,
    GAME_FREE
}
public class GameController : MonoBehaviour
{
    [HideInInspector]
    public GAME_STATE game_state = GAME_STATE.PLAYING;

    static Sprite[] CN_sprite;
    static Sprite[] EN_sprite;
    private static GameController instance;

    public static GameController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameController();
            }
            return instance;
        }
    }

    public GAME_MODE game_mode;
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Loads every sprite under the CN and EN resource folders; Find_Spr matches between the
        // two sets by sprite name.
        CN_sprite = Resources.LoadAll<Sprite>("CN");
        EN_sprite = Resources.LoadAll<Sprite>("EN");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ChangeLanguage");
            }
        }
    }
    /// <summary>
    /// Only stores the flag; images change when ChangeLanguage.change runs afterwards.
    /// </summary>
    public void onChangeLanguage(bool is_CN)
    {
        Common.is_CN = is_CN;
    }

    /// <summary>
    /// Linear search by name in the current language's set; returns null when nothing matches, and
    /// ChangeLanguage assigns that null as the Image's sprite.
    /// </summary>
    public Sprite Find_Spr(string _name)
    {
        Sprite[] sprs = CN_sprite;
        if (!Common.is_CN)
        {
            sprs = EN_sprite;

        }
        for (int i = 0; i < sprs.Length; i++)
        {
            if (sprs[i].name == _name) return sprs[i];
        }
        return null;
    }
    public void InitGame()
    {
        game_state = GAME_STATE.PLAYING;
    }
    public void GameWin()
    {

        print("gamewin-----------" + game_state);
        if (game_state == GAME_STATE.PLAYING)
        {

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("GameWin");
                }
            }
            Plane.Instance.GetComponent<AudioSource>().Stop();
            SoundManager.Instance.PlaySound("win");
            Camera.main.gameObject.GetComponent<SmoothFollowCSharp>().enabled = false;

            print("GameWin");
            // The result appears two seconds later through Win, while the state flips to WIN right
            // away so repeat calls are ignored.
            Invoke("Win", 2f);
            game_state = GAME_STATE.WIN;
            Common.is_win = true;

            // A level's own entry is cur_lv - 1, so winning level 3 sets index 3, the next level's
            // entry; level 10 has no next slot in the ten-entry array.
            if (Common.cur_lv < 10)
            {
                Data d = Save.LoadPlaneJson();
                d.level_lock_data[Common.cur_lv] = true;
                Save.SavePlaneJson(d);
                print(Save.LoadPlaneJson());
            }
        }
    }
    public void GameLose()
    {
        if (game_state == GAME_STATE.PLAYING)
        {


            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("GameLose");
                }
            }
            SoundManager.Instance.StopSound();
            SoundManager.Instance.PlaySound("lose");
            Camera.main.gameObject.GetComponent<SmoothFollowCSharp>().enabled = false;
            // Disabling the Plane component stops its Update, freezing the plane in place.
            Plane.Instance.enabled = false;
            UIManager.Instance.GameOver(false);
            print("GameLose");
            game_state = GAME_STATE.LOSE;
            Common.is_win = false;
        }
    }
    void Win()
    {
        UIManager.Instance.GameOver(true);
    }
}
