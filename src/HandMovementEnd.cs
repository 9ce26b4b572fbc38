/*
 * Waits until both hand interactables are hovered together for minHoverTime seconds, showing a
 * countdown meanwhile; letting go with either hand shows noHoverText and restarts the timer. When
 * the time is reached it swaps the active objects, mutes the previous sound, plays the next, arms
 * the Whoaah scripts on both given objects, and disables itself.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using TMPro;

public class HandMovementEnd : MonoBehaviour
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
    public GameObject leftScript;
    public GameObject rightScript;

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
                hoverTimer = 0f;
                isHovering = true;
            }

            hoverTimer += Time.deltaTime;

            // With the default 2 s and 0.5 s hovered this shows "Keep holding (1.5s)"; on the
            // frame the limit is reached it is replaced by hoverText.
            canvasText.text = string.Format("Keep holding ({0:0.0}s)", minHoverTime - hoverTimer);
            // Check if the required hover time is met.
            if (hoverTimer >= minHoverTime)
            {
                canvasText.text = hoverText;
                activate.SetActive(true);
                deactivate.SetActive(false);
                prevSound.mute = true;
                nextsound.Play();

                leftScript.GetComponent<Whoaah>().enabler = true;
                rightScript.GetComponent<Whoaah>().enabler = true;
                // Turning the component off stops Update, so the sounds and the Whoaah flags are
                // set only once.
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
