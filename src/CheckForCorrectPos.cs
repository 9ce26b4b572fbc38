using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using TMPro;

/// <summary>
/// Both hand interactables must be hovered together for minHoverTime seconds before activate is
/// shown and deactivate hidden.
/// </summary>
public class CheckForCorrectPos : MonoBehaviour
{
    public XRBaseInteractable leftHand;
    public XRBaseInteractable rightHand;
    [SerializeField] private string hoverText;
    [SerializeField] private string noHoverText;
    public TMP_Text canvasText;
    [SerializeField] private float minHoverTime = 1.0f;
    private float hoverTimer = 0f;
    private bool isHovering = false;
    [SerializeField] private GameObject activate;
    [SerializeField] private GameObject deactivate;

    void Update()
    {
        // Check if both hands are hovering over the object.
        bool isLeftHovering = leftHand.hoveringInteractors.Count > 0;
        bool isRightHovering = rightHand.hoveringInteractors.Count > 0;


        if (isLeftHovering && isRightHovering)
        {
            // Start tracking hover time if this is the first frame of hover.
            if (!isHovering)
            {
                // The timer restarts from zero on every new two-hand hover, so letting go of
                // either hand loses all progress.
                hoverTimer = 0f;
                isHovering = true;
            }

            hoverTimer += Time.deltaTime;

            // Countdown text. With 1.0 s required and 0.4 s held, it shows "0.6".
            canvasText.text = string.Format("Keep holding for {0:0.0} seconds", minHoverTime - hoverTimer);
            // Check if the required hover time is met.
            if (hoverTimer >= minHoverTime)
            {
                // This condition stays true on every later frame of hovering, so the swap is
                // applied again each frame.
                canvasText.text = hoverText;
                activate.SetActive(true);
                deactivate.SetActive(false);
            }
        }

        else
        {
            isHovering = false;
            canvasText.text = noHoverText;
        }
    }



}
