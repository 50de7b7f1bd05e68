/*
 * Plays sound effects through the one AudioSource on the SoundManager object, loaded by name from
 * Resources/Sounds.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static SoundManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public static void PlaySFX(string name, bool loop = false)
    {
        PlaySFX((AudioClip)Resources.Load("Sounds/" + name, typeof(AudioClip)), loop);
    }

    public static void PlaySFX(AudioClip clip, bool loop)
    {
        AudioSource source = Instance.GetComponent<AudioSource>();
        // Each call replaces the clip on the same source, so a new sound cuts off the one playing.
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }
}
