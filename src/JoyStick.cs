/*
 * Implements an on-screen drag stick whose knob follows the pointer within the background's radius
 * and exposes stickPos for Plane to read. The direction is normalized, so any drag gives unit
 * length: a knob at (30, 40) gives (0.6, 0.8).
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoyStick : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public Transform content;
    public RectTransform bg;
    [HideInInspector]
    public Vector2 stickPos;
    [HideInInspector]
    float radius;
    [HideInInspector]
    public bool is_touch_exit = true;
    public void Start()
    {
        radius = bg.rect.width / 2;
        content.localPosition = Vector2.zero;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        is_touch_exit = false;
        content.position = eventData.position;
        stickPos = content.localPosition.normalized;
    }
    public void OnDrag(PointerEventData eventData)
    {
        content.position = eventData.position;
        if (content.localPosition.magnitude > radius)
        {
            content.localPosition = content.localPosition.normalized * radius;
        }
        else
        {
            content.position = eventData.position;
        }
        stickPos = (content.localPosition.normalized);

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // Releasing recenters the knob and zeroes stickPos, so Plane's steering targets fall back
        // to zero.
        is_touch_exit = true;
        stickPos = Vector2.zero;
        content.localPosition = Vector2.zero;
    }
}
