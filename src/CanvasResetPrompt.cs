/*
 * Shows the canvas once, waitTime seconds after start, and hides it again showTime seconds later.
 * With the defaults it appears at 3 s and disappears at 8 s.
 */
using System.Collections;
using UnityEngine;

public class CanvasResetPrompt : MonoBehaviour
{
    [SerializeField] private int waitTime = 3;
    [SerializeField] private int showTime = 5;

    [SerializeField] private GameObject canvas;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitxSec());
    }

    public IEnumerator WaitxSec()
    {
        yield return new WaitForSeconds(waitTime);
        canvas.SetActive(true);
        yield return new WaitForSeconds(showTime);
        canvas.SetActive(false);
    }
}
