using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using TMPro;

/// <summary>
/// Holding a two-hand hover for minHoverTime (2 s by default) swaps activate and deactivate, mutes
/// the previous sound and plays the next.
/// </summary>
public class HandMovement : MonoBehaviour
{
    public XRBaseInteractable leftHand;
    public XRBaseInteractable rightHand;
    public TMP_Text canvasText;
    [SerializeField] private string hoverText;
    [SerializeField] private string noHoverText;
    [SerializeField] private float minHoverTime = 2.0f;
    private float hoverTimer = 0;
    private bool isHovering = false;
    [SerializeField] private GameObject activate;
    [SerializeField] private GameObject deactivate;
    public AudioSource prevSound;
    public AudioSource nextsound;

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
                // Progress restarts from zero on each new two-hand hover; releasing either hand
                // discards it.
                hoverTimer = 0f;
                isHovering = true;
            }

            hoverTimer += Time.deltaTime;

            // Shows the remaining seconds to one decimal place. After 0.7 s of a 2.0 s hold it
            // reads "Keep holding (1.3s)".
            canvasText.text = string.Format("Keep holding ({0:0.0}s)", minHoverTime - hoverTimer);
            // Check if the required hover time is met.
            if (hoverTimer >= minHoverTime)
            {
                // Done once: the script then turns itself off, so the next sound plays through.
                canvasText.text = hoverText;
                activate.SetActive(true);
                deactivate.SetActive(false);
                prevSound.mute = true;
                nextsound.Play();
                enabled = false;
            }
        }

        else
        {
            isHovering = false;
            canvasText.text = noHoverText;
        }
    }



}
