/*
 * Keeps one shared sound player that survives scene loads, plays one-shot clips on its own
 * AudioSource, and cycles background music on the AudioSource of its first child.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    AudioSource audioSource;

    AudioSource bgAudioSource;

    public AudioClip[] bgClips;

    public AudioClip maleScreaming;
    public AudioClip femaleScreaming;
    public AudioClip kidScreaming;

    int currentBgClip = 0;
    public static SoundManager instance;

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
        bgAudioSource = transform.GetChild(0).GetComponent<AudioSource>();
    }

    public void PlayOneShotClip(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public void ChangeBGClip()
    {
        currentBgClip++;
        // Wraps the index, so with three clips it goes 1, 2, 0; the first call plays bgClips[1],
        // not bgClips[0].
        currentBgClip %= bgClips.Length;
        bgAudioSource.clip = bgClips[currentBgClip];
        bgAudioSource.Play();
    }
}
