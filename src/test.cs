/*
 * Computes a pointer of the same kind as sign_pointer, from A and from this object's position
 * rotated by A's yaw, normalizing the direction and adding 90° to C's rotation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    public Transform A;
    public Transform B;
    public Transform C;
    // Update is called once per frame
    void Update()
    {
        Vector3 posA = A.position;
        Vector3 rotated = Quaternion.AngleAxis(A.localEulerAngles.y, new Vector3(0, 1, 0)) * transform.position;

        float offset_x = posA.x - rotated.x;
         Vector2 dir = new Vector2(-(posA.z - rotated.z), -offset_x).normalized;
        print(dir);
        C.localPosition = new Vector3(dir.x * 300, dir.y * 300);
        C.localEulerAngles = new Vector3(0, 0,  -Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg + 90);//逆时针旋转
    }
}
