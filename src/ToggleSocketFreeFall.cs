using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// Tells whether the socket (helmet or backpack) holds its item.
/// </summary>
public class ToggleSocketFreeFall : MonoBehaviour
{
    public bool isToggeled;

    void Start()
    {
        XRSocketInteractor socket = GetComponent<XRSocketInteractor>();
        socket.selectEntered.AddListener(args => isToggeled = true);
        socket.selectExited.AddListener(args => isToggeled = false);
    }
}
