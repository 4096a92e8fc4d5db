/*
 * Draws an arrow on a dial toward the next pass the plane must reach; it is hidden for levels
 * below 3 and stops updating once the game is won.
 */
using UnityEngine;
using UnityEngine.UI;

public class sign_pointer : MonoBehaviour
{
    public RectTransform Img_sign_pointer;
    // Use this for initialization
    void Start()
    {
        if (Common.cur_lv < 3)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.Instance.game_state != GAME_STATE.WIN)
        {
            Vector2 dir = Plane.Instance.GetNextPassDir();
            print(dir);
            // The arrow sits at dir scaled by 300 and turns by -atan2(x, y), so (0,1) gives 0° and
            // (1,0) gives -90°. waring is shown while dir.x is negative.
            Img_sign_pointer.transform.localPosition = new Vector3(dir.x * 300, dir.y * 300);
            Img_sign_pointer.transform.localEulerAngles = new Vector3(0, 0, -Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg);

            transform.localEulerAngles = new Vector3(0, 0, Plane.Instance.transform.localEulerAngles.y);

            if (dir.x < 0 && !waring.activeSelf)
            {waring.SetActive(true);}
            if (dir.x >= 0 && waring.activeSelf)
            {waring.SetActive(false);}
        }
    }
    public GameObject waring;
}
