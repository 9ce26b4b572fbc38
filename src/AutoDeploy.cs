/*
 * Watches the player's height each frame. Below WarningY it plays a warning sound once; below
 * ErrorY it plays an error sound, deploys the parachute and removes itself. Both checks are
 * skipped while the parachute is already open.
 */
using UnityEngine;

public class AutoDeploy : MonoBehaviour
{

    [SerializeField] private ParaDeploy deployment;
    [SerializeField] private int WarningY;
    [SerializeField] private int ErrorY;

    [SerializeField] private AudioClip warningSound;
    [SerializeField] private AudioClip errorSound;

    [SerializeField] private AudioSource warningSource;
    [SerializeField] private AudioSource errorSource;

    [SerializeField] private Parachute parachute;

    private bool warningTriggered = false;
    private bool errorTriggered = false;

    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        // The player is looked up by tag only once, so an object tagged Player must exist before
        // this Start runs.
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (player.transform.position.y < WarningY && !warningTriggered && !parachute.isOpen)
        {
            warningTriggered = true;
            warningSource.clip = warningSound;
            warningSource.Play();
        }

        if (player.transform.position.y < ErrorY && !errorTriggered && !parachute.isOpen)
        {
            errorTriggered = true;
            errorSource.clip = errorSound;
            errorSource.Play();

            deployment.DeployParachute();
            // Removing this component ends the per-frame checks, so this instance calls the deploy
            // at most once.
            Destroy(this);
        }
    }
}
