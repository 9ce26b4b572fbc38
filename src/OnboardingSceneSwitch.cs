/*
 * On the first collider entering this trigger, fades the screen to colour, waits the fade's
 * duration, then asks AsyncScene to load; the flag blocks later entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnboardingSceneSwitch : MonoBehaviour
{
    public FadeAndMute screen;
    public AsyncScene asyncScene;
    bool isTriggerd = false;

    private void OnTriggerEnter(Collider other)
    {
        if (isTriggerd == false)
        {
            isTriggerd = true;
            StartCoroutine(GoToSceneRoutine());
        }

    }

    IEnumerator GoToSceneRoutine()
    {

        screen.NothingToColor();
        yield return new WaitForSeconds(screen.FadeDuration);
        asyncScene.Load();
    }
}
