/*
 * Moves an altitude arrow linearly with plane height until the round ends: y 0 maps to -272, y 218
 * to 316.
 */
using UnityEngine;
using UnityEngine.UI;

public class height : MonoBehaviour
{
    public RectTransform height_arrows;

    void Update()
    {
        if (GameController.Instance.game_state == GAME_STATE.LOSE || GameController.Instance.game_state == GAME_STATE.WIN) return;
        height_arrows.localPosition = new Vector3(0f, (Plane.Instance.transform.position.y / 218f) * 588f - 294f + 22f, 0f);

    }
}
