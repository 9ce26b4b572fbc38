/*
 * A coroutine that lowers an audio source's volume linearly to zero over about FadeTime seconds,
 * then stops the source and restores its starting volume for the next play.
 */
using System.Collections;
using UnityEngine;

public static class AudioFadeOut
{
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        audioSource.Stop();
        audioSource.volume = startVolume;
    }
}
