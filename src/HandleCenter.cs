/*
 * Keeps two steering handles at their starting local position and rotation unless a hand is
 * holding them. HandleCenter builds a SteerHandle for each side in Start and ticks both every
 * frame. Once both handles have been grabbed, and only outside free flight, it forces a voice-over
 * clip one time. Each SteerHandle subscribes to its hand interactor's select events to track
 * whether it is held.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;

public class HandleCenter : MonoBehaviour
{
    [SerializeField] private GameObject lo;
    [SerializeField] private GameObject ro;
    [SerializeField] private GameObject lh;
    [SerializeField] private GameObject rh;
    SteerHandle left;
    SteerHandle right;

    [SerializeField] private GameObject leftHighlight;
    [SerializeField] private GameObject rightHighlight;

    public VoiceOverManager voiceOverManager;

    public AudioClip Hoop1;
    private bool handlesPlayed = false;

    public void Start()
    {
        // The positions are captured in Start, so the handles' placement in the scene at that
        // moment becomes their rest pose.
        left = new SteerHandle(Utils.cloneVector(lo.transform.localPosition), lo, lh, leftHighlight);
        right = new SteerHandle(Utils.cloneVector(ro.transform.localPosition), ro, rh, rightHighlight);
    }

    public void Update()
    {
        // Because start_grab stays set after a release, handlesPlayed is what stops the clip from
        // being forced again.
        if (!Utils.FREE_FLIGHT && !handlesPlayed && left.start_grab && right.start_grab)
        {
            handlesPlayed = true;
            voiceOverManager.ForceClip(Hoop1);
        }
        left.Update();
        right.Update();
    }
}

public class SteerHandle
{
    public bool grabbed = false;
    private Vector3 targetPos;
    private GameObject handle;
    private Quaternion baseRotation;

    public GameObject highlight;

    public bool start_grab;

    /// <summary>
    /// Captures the handle's local rotation at construction as the rotation to restore on release.
    /// </summary>
    public SteerHandle(Vector3 targetPos, GameObject handle, GameObject hand, GameObject highlight)
    {
        grabbed = false;

        this.targetPos = targetPos;
        this.handle = handle;

        baseRotation = handle.transform.localRotation;

        this.highlight = highlight;

        RegisterEvents(hand);
    }

    public void RegisterEvents(GameObject hand)
    {
        XRDirectInteractor interactor = hand.GetComponent<XRDirectInteractor>();

        // Grabbing hides the highlight for good. Releasing only clears grabbed and leaves
        // start_grab set.
        interactor.selectEntered.AddListener(args => { grabbed = true; highlight.SetActive(false); start_grab = true; });
        interactor.selectExited.AddListener(args => { grabbed = false; });
    }

    public void Update()
    {
        // A handle snaps back only when it has drifted more than 0.001 units or 1 degree from its
        // rest pose and is not held. A released handle therefore returns in a single frame.
        if (Vector3.Distance(handle.transform.localPosition, targetPos) > 0.001f || Quaternion.Angle(handle.transform.localRotation, baseRotation) > 1.0f)
        {
            if (!grabbed)
            {
                handle.transform.localPosition = Utils.cloneVector(targetPos);
                handle.transform.localRotation = baseRotation;
            }
        }
    }
}
