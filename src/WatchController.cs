/*
 * Shows the parachute's height, floored to whole units, on the watch each frame; zero or below
 * shows -∞, so 0.9 floors to 0 and shows -∞.
 */
using TMPro;
using UnityEngine;

public class WatchController : ParachuteBehaviour
{
    [SerializeField]
    private TextMeshProUGUI meters;

    private void ChangeHeight(int height)
    {
        if (height <= 0)
            meters.text = "-∞";
        else
            meters.text = height.ToString();
    }

    // Update is called once per frame
    private void Update()
    {
        ChangeHeight(Mathf.FloorToInt(parachute.transform.position.y));
    }
}
