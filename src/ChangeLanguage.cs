/*
 * Swaps each listed Image's sprite for the same-named sprite in the current language, at start and
 * on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLanguage : MonoBehaviour
{

    public Image[] img_arr;
    void Start()
    {
        change();
    }
    public void change()
    {
        for (int i = 0; i < img_arr.Length; i++)
        {

            img_arr[i].sprite = GameController.Instance.Find_Spr(img_arr[i].sprite.name);
        }
    }

}
