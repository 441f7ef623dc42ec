using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips through AudioSources on this object: a one-shot source shared by every effect, and
/// one source for each looping clip. playingClipHashSet holds the clips playing now.
/// </summary>
public class SoundManager : MonoBehaviour
{
    protected HashSet<AudioClip> playingClipHashSet = new HashSet<AudioClip>();

    private AudioSource sfxSource;
    private Dictionary<AudioClip, AudioSource> loopSourceDict = new Dictionary<AudioClip, AudioSource>();

    /// <summary>
    /// A looping clip that is already playing is not started twice.
    /// </summary>
    protected void SoundCanPlay(AudioClip clip, float volume, bool loop)
    {
        if (clip == null)
            return;

        if (loop)
        {
            if (loopSourceDict.ContainsKey(clip))
                return;

            AudioSource loopSource = gameObject.AddComponent<AudioSource>();
            loopSource.clip = clip;
            loopSource.volume = volume;
            loopSource.loop = true;
            loopSource.Play();

            loopSourceDict.Add(clip, loopSource);
            playingClipHashSet.Add(clip);
        }
        else
        {
            if (sfxSource == null)
                sfxSource = gameObject.AddComponent<AudioSource>();

            sfxSource.PlayOneShot(clip, volume);

            playingClipHashSet.Add(clip);
            StartCoroutine(ClipEndCoroutine(clip));
        }
    }

    protected void StopLoopSFX(AudioClip clip)
    {
        AudioSource loopSource;
        if (clip == null || !loopSourceDict.TryGetValue(clip, out loopSource))
            return;

        loopSource.Stop();
        loopSourceDict.Remove(clip);
        playingClipHashSet.Remove(clip);
    }

    IEnumerator ClipEndCoroutine(AudioClip clip)
    {
        yield return new WaitForSecondsRealtime(clip.length);

        if (!loopSourceDict.ContainsKey(clip))
            playingClipHashSet.Remove(clip);
    }
}
