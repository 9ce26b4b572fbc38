/*
 * Decides at the exit trigger whether the player was ready for free fall. The first entry adds a
 * line for each unfinished step (straps, helmet, backpack) and fades the screen. After the fade,
 * it either starts the async load if all three are done, or shows the reasons for 7 seconds and
 * then loads MainScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class SceneSwitchFreeFall : MonoBehaviour
{
    [SerializeField] private allStrapsCheckedFreeFall straps;
    [SerializeField] private ToggleSocketFreeFall helmet;
    [SerializeField] private ToggleSocketFreeFall backpack;
    [SerializeField] private FadeAndMute screen;
    [SerializeField] private GameObject TextGameObject;
    [SerializeField] private TMP_Text canvasText;
    private bool isDone = false;

    public AsyncScene _asyncScene;

    private string deathText = "";
    public void OnTriggerEnter(Collider other)
    {
        // Only the first entry collects the reasons and starts the fade, so the scene loads once.
        if (!isDone)
        {
            if (!straps.isCompleted)
            {
                deathText += "You did not adjust your backpack correctly\n\n";
            }
            if (!helmet.isToggeled)
            {
                deathText += "You did not put on your helmet\n\n";
            }
            if (!backpack.isToggeled)
            {
                deathText += "You did not put on your backpack\n\n";
            }

            isDone = true;
            StartCoroutine(waitForFade());
        }
    }

    IEnumerator waitForFade()
    {
        screen.NothingToColor();
        yield return new WaitForSeconds(screen.FadeDuration);

        // The flags are read again after the fade. A step finished during the fade therefore still
        // counts, even though its reason is already in the text.
        if (straps.isCompleted == true && helmet.isToggeled == true && backpack.isToggeled == true)
        {
            _asyncScene.Load();
        }
        else
        {
            TextGameObject.SetActive(true);
            canvasText.text = deathText;
            yield return new WaitForSeconds(7);
            SceneManager.LoadScene("MainScene");
        }
    }
}
