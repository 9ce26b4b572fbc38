/*
 * Blinks the warning lights: on for onTimer seconds, then off for offTimer seconds, repeating,
 * with one shared timer reset at each switch. The lights start counted as on.
 */
using UnityEngine;

public class LandingLights : MonoBehaviour
{
    [SerializeField]
    private float offTimer;

    [SerializeField]
    private float onTimer;

    [SerializeField]
    private GameObject[] warningLights;

    private float timer = 0;
    private bool lightsActive = true;


    private void Update()
    {
        timer += Time.deltaTime;

        if (lightsActive)
        {
            if(timer >= onTimer)
            {
                foreach (var item in warningLights)
                {
                    // GetComponentInChildren returns the first Light on the object or its
                    // children, so one light per entry is toggled.
                    item.GetComponentInChildren<Light>().enabled = false;
                }
                timer = 0f;
                lightsActive = false;
            }
        }
        else
        {
            if(timer >= offTimer)
            {
                foreach (var item in warningLights)
                {
                    item.GetComponentInChildren<Light>().enabled = true;
                }
                timer = 0f;
                lightsActive = true;
            }
        }
    }
}
