/*
 * Keeps the XR player aligned with a reset point, and offers hand haptics and a hand/ray mode
 * toggle. Start resets once and subscribes to the reset action, which calls ResetPosition on each
 * performed event; OnDestroy unsubscribes. ResetPosition first turns the rig so the head matches
 * the reset yaw, then moves it so the head sits on the reset position.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using static UnityEngine.InputSystem.InputAction;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private InputActionReference resetPositionReference = null;

    [SerializeField]
    private Transform resetTransform = null;

    [SerializeField]
    private GameObject player = null;


    [SerializeField]
    private GameObject leftHand = null;

    [SerializeField]
    private GameObject rightHand = null;

    [SerializeField]
    private GameObject leftRay = null;

    [SerializeField]
    private GameObject rightRay = null;

    [SerializeField]
    private Camera playerHead = null;

    // Start is called before the first frame update
    void Start()
    {
        // do initial position reset.
        ResetPosition(true);
        resetPositionReference.action.performed += OnActionCallback;
    }

    void OnDestroy()
    {
        // The action outlives this scene, so the callback is taken off it here.
        resetPositionReference.action.performed -= OnActionCallback;
    }

    public void SendHapticFeedback(bool leftFeedback, bool rightFeedback,
        float intensity, float duration)
    {
        if (leftFeedback)
        {
            // Each chosen hand needs a HapticFeedback component, which receives the intensity and
            // duration as given.
            leftHand.GetComponent<HapticFeedback>().TriggerHaptic(intensity, duration);
        }
        if (rightFeedback)
        {
            rightHand.GetComponent<HapticFeedback>().TriggerHaptic(intensity, duration);
        }
    }

    public void OnActionCallback(CallbackContext obj)
    {
        if (obj.performed)
        {
            ResetPosition(true);
        }
    }

    public void ResetPosition(bool resetRotation)
    {
        Vector3 deltaPosition;
        if (resetRotation)
        {
            // Rotating first matters, because turning the rig about its pivot shifts the head, so
            // the position delta must be measured afterwards. For example, a reset yaw of 90 and a
            // head yaw of 30 turn the rig 60 degrees.
            var deltaRotation = resetTransform.transform.rotation.eulerAngles.y - playerHead.transform.rotation.eulerAngles.y;
            player.transform.Rotate(0, deltaRotation, 0);
        }

        deltaPosition = resetTransform.position - playerHead.transform.position;
        player.transform.position += deltaPosition;
    }

    public void SwitchInteractionMode()
    {
        // Switches only when both hands share a state; if one is active and the other is not,
        // nothing changes.
        if (!leftHand.activeSelf && !rightHand.activeSelf)
        {
            leftHand.SetActive(true);
            rightHand.SetActive(true);
            leftRay.SetActive(false);
            rightRay.SetActive(false);
        }
        else if (leftHand.activeSelf && rightHand.activeSelf)
        {
            leftHand.SetActive(false);
            rightHand.SetActive(false);
            leftRay.SetActive(true);
            rightRay.SetActive(true);
        }
    }
}
