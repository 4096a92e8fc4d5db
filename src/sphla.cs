using UnityEngine;
using UnityEngine.SceneManagement;

public class sphla : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // This scene only moves on to Main on its first frame.
        SceneManager.LoadScene("Main");
    }
}
