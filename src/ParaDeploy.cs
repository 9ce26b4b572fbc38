/*
 * Deploys the parachute when the player pulls the ripcord ball far enough from its rest point or
 * presses Space. It finishes opening the parachute when ParaDeployCallback reports the end of the
 * deploy animation. DeployParachute hides the backpack and ripcord, shows the deploy object turned
 * to the camera's heading and records the location. ParachuteDeployed swaps in the main canopy and
 * handles and opens the Parachute. A grace period keeps a pull from counting until the ball has
 * been held for 0.1 seconds.
 */
using System.Collections;
using Tracker;
using UnityEngine;

public class ParaDeploy : MonoBehaviour
{
    [SerializeField] private GameObject parachute;
    [SerializeField] private GameObject paraDeploy;
    [SerializeField] private GameObject paraMain;
    [SerializeField] private GameObject handles;

    [SerializeField] private GameObject pullParachute;
    [SerializeField] private GameObject backpack;
    [SerializeField] private GameObject pullableBall;
    [SerializeField] private GameObject cameraTrans;

    private PlayerController playerControllerScript;
    [SerializeField] private Transform parentAttachPoint;
    [SerializeField] private Transform baseAttachPoint;
    [SerializeField] private Transform pullableAttachPoint;
    [SerializeField] private float pullLimit = 0.3f;

    private bool pulled;
    private bool pullBallGrapped;
    private bool gracePeriod = true;

    [SerializeField] private Parachute parachuteScript;
    [SerializeField] private Tracker.FlightTracker _tracker;

    public AudioClip grabHandles;
    public VoiceOverManager voiceOverManager;

    void Start()
    {
        playerControllerScript = GetComponent<PlayerController>();
    }

    void Update()
    {
        // The ball's world position is converted into parentAttachPoint's space and compared with
        // baseAttachPoint; with pullLimit 0.3, a ball 0.3 units away deploys. During the grace
        // period only a Space press this frame passes, and holding Space also satisfies the
        // distance test.
        if (!pulled &&
            (!gracePeriod || Input.GetKeyDown(KeyCode.Space)) &&
            (Vector3.Distance(baseAttachPoint.localPosition, parentAttachPoint.InverseTransformPoint(pullableAttachPoint.position)) >= pullLimit && !pulled || Input.GetKey(KeyCode.Space)))
        {
            Debug.Log("Deploying parachute");
            DeployParachute();
        }
    }

    public void SelectEntered()
    {
        pullBallGrapped = true;
        // Grab and release both restore the grace period. It lifts only if the ball is still held
        // when the 0.1 s wait ends.
        gracePeriod = true;
        StartCoroutine(GracePeriodCoroutine());
    }

    public void SelectExit()
    {
        pullBallGrapped = false;
        gracePeriod = true;
    }

    private IEnumerator GracePeriodCoroutine()
    {
        yield return new WaitForSeconds(0.1f);

        if (pullBallGrapped)
        {
            gracePeriod = false;
        }
    }

    public void DeployParachute()
    {
        // Setting pulled first stops Update from triggering the deploy again after AutoDeploy or a
        // pull has done it.
        pulled = true;

        playerControllerScript.SendHapticFeedback(true, true, 1, 1);
        Destroy(pullableBall);
        pullParachute.SetActive(false);
        backpack.SetActive(false);

        paraDeploy.SetActive(true);
        parachute.transform.localEulerAngles = new Vector3(0, cameraTrans.transform.eulerAngles.y, 0);
        playerControllerScript.ResetPosition(false);
        _tracker?.SetDeployLocation();
    }

    public void ParachuteDeployed()
    {
        paraDeploy.SetActive(false);
        paraMain.SetActive(true);
        handles.SetActive(true);
        playerControllerScript.ResetPosition(true);
        parachuteScript.OpenParachute();
        if (!Utils.FREE_FLIGHT)
        {
            voiceOverManager.ForceClip(grabHandles);
        }
    }
}
