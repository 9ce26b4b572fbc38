using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// Marks a strap, or the computer, as checked once its interactable has been grabbed; it stays
/// checked after the grab ends.
/// </summary>
public class strapActivater : MonoBehaviour
{
    public bool isActivated;

    void Start()
    {
        GetComponent<XRBaseInteractable>().selectEntered.AddListener(args => isActivated = true);
    }
}
