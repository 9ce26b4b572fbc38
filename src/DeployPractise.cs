/*
 * Watches a pull handle and, once the practice step is armed, runs a one-time deployment. It mutes
 * one sound, plays another, shows the end text, enables the helmet grab and disables the handle
 * grab.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using TMPro;

public class DeployPractise : MonoBehaviour
{
    [SerializeField] private Transform parentAttachPoint;
    [SerializeField] private Transform baseAttachPoint;
    [SerializeField] private Transform pullableAttachPoint;
    /// <summary>
    /// The distance is measured in the parent's local space, so with 0.3 a handle moved 0.31 from
    /// its base point triggers the deployment.
    /// </summary>
    [SerializeField] private float pullLimit = 0.3f;
    public AudioSource muteAudio;
    public AudioSource playAudio;
    public TMP_Text canvasText;
    public string endText;
    public XRGrabInteractable helmet;
    public XRGrabInteractable pullBall;
    public bool toggler = false;
    private bool pulled = false;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // allStrapsChecked sets toggler true to arm this check; setting pulled and clearing
        // toggler stop the block from running again.
        if (!pulled && toggler)

            if ((Vector3.Distance(baseAttachPoint.localPosition,
                    parentAttachPoint.InverseTransformPoint(pullableAttachPoint.position))
                  >= pullLimit &&
                 !pulled) || Input.GetKey(KeyCode.Space))
            {
                pulled = true;
                muteAudio.mute = true;
                playAudio.Play();
                toggler = false;
                helmet.enabled = true;
                canvasText.text = endText;
                pullBall.enabled = false;
            }
    }
}
