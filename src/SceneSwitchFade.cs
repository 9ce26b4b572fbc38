/*
 * Fades the screen to colour, waits FadeDuration, then loads the scene by build index. timeScale
 * is reset first because WaitForSeconds uses scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneSwitchFade : MonoBehaviour
{
    [SerializeField] private FadeAndMute screen;


    public void GoToScene(int SceneIdx)
    {

        Time.timeScale = 1.0f;
        StartCoroutine(GoToSceneRoutine(SceneIdx));
    }

    IEnumerator GoToSceneRoutine(int SceneIdx)
    {

        screen.NothingToColor();
        yield return new WaitForSeconds(screen.FadeDuration);
        SceneManager.LoadScene(SceneIdx);
    }
}
