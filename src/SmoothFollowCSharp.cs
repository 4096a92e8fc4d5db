/*
 * Keeps the camera behind and above the first entry of all_target, easing its yaw and height
 * toward the target's each frame while the ground distance stays fixed at distance.
 */
using UnityEngine;


[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCSharp : MonoBehaviour
{
    public Transform[] all_target;
    private Transform target;

    private void Start()
    {
        target = all_target[0];
    }

    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    
    /// <summary>
    /// LateUpdate runs after the target has moved this frame. The Lerp factors scale with
    /// deltaTime: rotationDamping 3 at 0.02 s moves 6% of the remaining angle per frame, and
    /// LerpAngle goes the short way, 350° to 10° via 0°.
    /// </summary>
    void LateUpdate()
    {
        if (!target)
        {return;}

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;

        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);

    }

    void OnDisable()
    { transform.LookAt(target); }
}
