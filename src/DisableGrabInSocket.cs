using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// Turns off grabbing while the socket collider stays in this trigger and the item is not selected;
/// it turns back on when the collider leaves.
/// </summary>
public class DisableGrabInSocket : MonoBehaviour
{
    public XRGrabInteractable grabInteractable; // Assign the XRGrabInteractable via the Inspector.
    public Collider socketCollider; // Assign the socket's collider via the Inspector.
    private bool isSelected = false;

    void Start()
    {
        grabInteractable.selectEntered.AddListener(args => OnSelectEnter(args.interactable));
        grabInteractable.selectExited.AddListener(args => OnSelectExit(args.interactable));
    }

    void OnSelectEnter(XRBaseInteractable interactable)
    {
        if (interactable == grabInteractable)
            isSelected = true;
    }

    void OnSelectExit(XRBaseInteractable interactable)
    {
        if (interactable == grabInteractable)
            isSelected = false;
    }

    void OnTriggerStay(Collider other)
    {
        // If the held object is in the socket's trigger area and isn't currently being held.
        if (other == socketCollider && !isSelected)
        {
            // Disable the grab interactable component.
            grabInteractable.enabled = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        // If the object leaves the socket's trigger area, re-enable the grabbing component.
        if (other == socketCollider)
        {
            grabInteractable.enabled = true;
        }
    }
}
