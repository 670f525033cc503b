/*
 * Picks its AudioSource's clip by key, "gp" for gameplay or "panel" for panel, then plays; any
 * other key plays the clip already set.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource source;
    public AudioClip gameplay, panel;
    void Awake()
    {
        Instance = this;
    }
    public void PlayIt(string get)
    {
        if (get == "gp")
        {
            source.clip = gameplay;
        }
        else if (get == "panel")
        {
            source.clip = panel;
        }
        source.Play();
    }
}
