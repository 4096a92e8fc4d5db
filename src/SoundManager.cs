/*
 * Holds a single static Instance set in Awake, which the other scripts call for audio; both music
 * and one-shot sounds are skipped while Common.is_play_sound is false.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource MusicPlayer;
    public AudioSource SoundPlayer;

    public static SoundManager Instance;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    public void PlayMusic()
    {
        if(!Common.is_play_sound){return;}

        MusicPlayer.gameObject.SetActive(true);
    }
    public void StopMusic()
    {
        MusicPlayer.gameObject.SetActive(false);
    }


    public void PlaySound(string name)
    {
        if (!Common.is_play_sound)
        { return; }

        // Clips load by name from a Resources folder, so "Button" reads AudioClips/Button.
        AudioClip clip = Resources.Load<AudioClip>("AudioClips/" + name);
        SoundPlayer.clip = clip;
        SoundPlayer.PlayOneShot(clip);
    }
    public void StopSound()
    {
        SoundPlayer.Stop();
    }

   
}
