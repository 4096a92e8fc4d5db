/*
 * Turns the plane's physics contacts into game events: a solid hit on layer 8 loses, a layer 10
 * trigger wins level 2, and layer 11 triggers count as passed score points.
 */
using UnityEngine;

public class HitCollision : MonoBehaviour
{
    public Sprite pass_green;

    private void OnCollisionEnter(Collision collision)
    {
        print(collision.gameObject.layer);
        if(collision.gameObject.layer==8)
        GameController.Instance.GameLose();
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.layer == 10&&Common.cur_lv==2)
        {
            GameController.Instance.GameWin();
            return;
        }
        if (other.gameObject.layer == 11 && other.gameObject.tag != "pass")
        {
            // Tagging before hiding keeps a point from counting twice.
            other.gameObject.tag = "pass";
            other.gameObject.SetActive(false);
            SoundManager.Instance.PlaySound("pass");
            Plane.Instance.OpenNextScorePoint();
        }
    }
}
