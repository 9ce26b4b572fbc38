/*
 * Fades a renderer's colour between two alpha values over FadeDuration while lowering an audio
 * source toward silence. Start caches the renderer and starting volume and, if FadeOnStart is set,
 * fades from opaque to clear. Other scripts call NothingToColor before loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeAndMute : MonoBehaviour
{
    public Color FadeColor;
    public float FadeDuration = 1.5f;
    public bool FadeOnStart = true;
    Renderer rend;
    public AudioSource audioSource;
    float startVolume;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
        startVolume = audioSource.volume;
        if (FadeOnStart)
        {
            ColorToNothing();
        }

    }


    public void Fade(float alphaStart, float alphaEnd)
    {
        StartCoroutine(FadeRoutine(alphaStart, alphaEnd));
    }

    public void NothingToColor()
    {
        Fade(0, 1);
    }
    public void ColorToNothing()
    {
        Fade(1, 0);
    }


    public IEnumerator FadeRoutine(float alphaStart, float alphaEnd)
    {


        float timer = 0;
        while (timer <= FadeDuration)
        {
            Color newColor = FadeColor;
            newColor.a = Mathf.Lerp(alphaStart, alphaEnd, timer / FadeDuration);
            rend.material.SetColor("_Color", newColor);
            // Each frame removes its share of the starting volume, so about all of it is gone
            // after FadeDuration, whichever way the colour fades.
            audioSource.volume -= startVolume * Time.deltaTime / FadeDuration;

            timer += Time.deltaTime;

            yield return null;
        }
        // The exact end alpha and zero volume are set after the loop, since the last lerp step can
        // stop short of the target.
        Color newColorFinal = FadeColor;
        newColorFinal.a = alphaEnd;
        rend.material.SetColor("_Color", newColorFinal);
        audioSource.volume = 0;
    }

}
