/*
 * Sends a haptic impulse through the controller found on the same object in Start. Requests with
 * zero or negative intensity are skipped.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

public class HapticFeedback : MonoBehaviour
{
    XRBaseController controller;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<XRBaseController>();
    }

    public void TriggerHaptic(float intensity, float duration)
    {
        if (intensity > 0)
        {
            controller.SendHapticImpulse(intensity, duration);
        }
    }

}
