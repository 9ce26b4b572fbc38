/*
 * Simulates the parachute descent on the parachute object's Rigidbody. Update copies the left and
 * right targets onto the hand proxies hl and hr. Each physics step then tilts the canopy from the
 * proxies' heights and pushes up at an offset point. Once OpenParachute has been called, it also
 * adds lift that grows with sink speed and caps horizontal speed. While no XR loader is active,
 * the W, A, S and D keys set the targets' heights. The first touch of terrain or the landing zone
 * grades orientation and impact for the offboarding UI.
 */
using System;
using Tracker;
using UnityEngine;
using UnityEngine.XR.Management;

public class Parachute : MonoBehaviour
{
    // -----------------------------------------------------------------------------------
    // Members
    // -----------------------------------------------------------------------------------

    [SerializeField] private GameObject left;
    [SerializeField] private GameObject right;

    [SerializeField] private GameObject hl;
    [SerializeField] private GameObject hr;
    [SerializeField] private GameObject parachute;

    private Rigidbody rb;

    [SerializeField] private AudioSource strongWind;
    [SerializeField] private AudioSource weakWind;
    [SerializeField] private AudioSource flappingSound;
    [SerializeField] private AudioSource landedWind;
    [SerializeField] private AudioSource fallSound;

    private bool manualSteer = true;

    public float speedlimit = 13f;
    public int maxAngle = 65;
    public int offset = 120;
    public int rightingforce = 25;

    /// <summary>
    /// Initial downward speed, applied once in Start as a velocity change.
    /// </summary>
    private float vinit = 39.6f;

    public bool isOpen;

    private bool fallen;

    [SerializeField] private FlightTracker _tracker;
    [SerializeField] private OffboardingUI _offboardingUI;
    // -----------------------------------------------------------------------------------
    // Methods
    // -----------------------------------------------------------------------------------

    // Start is called before the first frame update
    private void Start()
    {
        rb = parachute.GetComponent<Rigidbody>();
        // Drag while closed; OpenParachute sets it to 0, and the lift in FixedUpdate then slows
        // the fall.
        rb.drag = 0.19f;
        isOpen = false;
        // initial forces
        rb.AddForce(0, -vinit, 0, ForceMode.VelocityChange);
        _tracker?.StartTimer();
    }

    /// <summary>
    /// Removes drag and enables the lift and speed cap in FixedUpdate. It lowers the righting force
    /// and its offset, and fades the strong wind over 4 s.
    /// </summary>
    public void OpenParachute()
    {
        rb.drag = 0f;
        isOpen = true;

        // open some values
        offset = 70;
        rightingforce = 7;

        StartCoroutine(AudioFadeOut.FadeOut(strongWind, 4f));
    }

    private void FixedUpdate()
    {
        // Once an XR loader is active, keyboard steering is switched off for good, and the flag
        // keeps the log to one line.
        if (XRGeneralSettings.Instance.Manager.activeLoader != null && manualSteer)
        {
            Debug.Log("VR headset detected, disabling steering");
            manualSteer = false;
        }

        Steer();

        // The sum of hand heights is clamped to ±1.1, scaled to ±1 and negated. For example,
        // heights 0.3 and 0.25 give 0.55, then 0.5, then -0.5; times maxAngle 65 that is a pitch
        // of -32.5 degrees.
        var angleForw = -Clamp(Clamp(hl.transform.localPosition.y + hr.transform.localPosition.y, 1.1f) / 1.1f, 1f); // forward. will be always have opposite sign of h*.y. needs to be small
        // The height difference is clamped to ±0.75, Clamp's default, then halved by /150*75 and
        // later multiplied by 100. So a 0.2 difference gives a 10 degree roll and yaw step. The
        // yaw target is offset from the current yaw, so a held difference keeps turning.
        var angleRigh = Clamp(hr.transform.localPosition.y - hl.transform.localPosition.y) / 150f * 75; // to the right

        // do it smoothly
        var target_rot = Quaternion.Euler(angleForw * maxAngle /* don't go more than max */,
            parachute.transform.eulerAngles.y - angleRigh * 100, angleRigh * 100);

        var current = parachute.transform.rotation;
        // Compares raw quaternion components rather than angles. It rotates at up to 30 degrees
        // per second, since Time.deltaTime inside FixedUpdate is the fixed step.
        if (Mathf.Abs(current.z - target_rot.z) > 0.02 || Mathf.Abs(current.y - target_rot.y) > 0.02 ||
            Mathf.Abs(current.x - target_rot.x) > 0.02)
            parachute.transform.rotation = Quaternion.RotateTowards(current, target_rot, 30
                * Time.deltaTime /* rotation smooothness */);

        // A point offset units up along this object's local up, not the Rigidbody's, receives the
        // upward force. Opening changes the offset from 120 to 70 and the force from 25 to 7.
        var offsetPos = transform.TransformPoint(offset * Vector3.up);
        rb.AddForceAtPosition(
            rightingforce * Vector3.up, // force
            offsetPos // position
        );


        if (isOpen)
        {
            var v = rb.velocity; // y is vertical, x and z air flaps
            var sinkSpeed = -v.y;
            var speedX = v.x;
            var speedZ = v.z;
            // Lift grows with the square of sink speed: sinking at 2 gives 4 × 18.57 ≈ 74, applied
            // along the canopy's local up.
            var v2fu = Convert.ToSingle(sinkSpeed * sinkSpeed * 18.57);
            rb.AddRelativeForce(0, v2fu, 0);

            // Any horizontal axis beyond ±speedlimit is set back to exactly the limit by a
            // velocity change. With 13, a z speed of -15 gets +2.
            if (speedZ < -speedlimit)
                rb.AddForce(0, 0, -speedZ - speedlimit, ForceMode.VelocityChange);

            if (speedZ > speedlimit)
                rb.AddForce(0, 0, -speedZ + speedlimit, ForceMode.VelocityChange);

            if (speedX < -speedlimit)
                rb.AddForce(-speedX - speedlimit, 0, 0, ForceMode.VelocityChange);

            if (speedX > speedlimit)
                rb.AddForce(-speedX + speedlimit, 0, 0, ForceMode.VelocityChange);
        }

        _tracker?.UpdateParachutePosition();
    }

    private void Update()
    {
        // The proxies take the targets' world positions each frame, and FixedUpdate reads their
        // local heights.
        hl.transform.position = Utils.cloneVector(left.transform.position);
        hr.transform.position = Utils.cloneVector(right.transform.position);
    }

    private void Steer()
    {
        // With steering off, the left and right targets keep whatever position they already have.
        if (!manualSteer) return;

        var rightY = 0f;
        var leftY = 0f;
        // 2d steering
        var lr = 2.4f;
        var updown = 10f;


        if (Input.GetKey(KeyCode.A))
        {
            leftY -= lr * 0.25f;
            rightY += lr * 0.25f;
        }

        if (Input.GetKey(KeyCode.D))
        {
            rightY -= lr * 0.25f;
            leftY += lr * 0.25f;
        }

        if (Input.GetKey(KeyCode.S))
        {
            rightY += updown * 0.25f;
            leftY += updown * 0.25f;
        }

        if (Input.GetKey(KeyCode.W))
        {
            rightY -= updown * 0.25f;
            leftY -= updown * 0.25f;
        }

        // invertion already happens later
        Vector3 localLeftPos = left.transform.localPosition, localRightPos = right.transform.localPosition;
        localLeftPos.y = leftY;
        localRightPos.y = rightY;

        right.transform.localPosition = localRightPos;
        left.transform.localPosition = localLeftPos;
    }


    /// <summary>
    /// Brings an angle into the range 0 to 360, so -30 becomes 330 and 400 becomes 40.
    /// </summary>
    public float FixAngleOverflow(float angle)
    {
        while (angle < 0) angle += 360f;
        return angle % 360f;
    }


    /// <summary>
    /// Limits an angle to within maxDegree of 0 either way, in 0–360 form. With 65, 280 becomes 295
    /// and 80 becomes 65, while 20 and 350 stay.
    /// </summary>
    public float ClampAngle(float angle, int maxDegree)
    {
        angle = FixAngleOverflow(angle);
        if (angle >= 180)
        {
            if (360f - angle > maxDegree)
                return 360 - maxDegree;
        }
        else if (angle > maxDegree) return maxDegree;

        return angle;
    }

    /// <summary>
    /// Symmetric clamp to the range -max to max, with a default max of 0.75.
    /// </summary>
    public static float Clamp(float value, float max = 0.75f)
    {
        if (value < -max)
            return -max;
        if (value > max)
            return max;
        return value;
    }

    private void OnCollisionEnter(Collision col)
    {
        var isLandingZone = col.collider.CompareTag("landingzone");
        // Starts as front down; only the contact-angle checks below change it.
        var orientation = 2; // 1:correct, 2:front down, 3:back down, 4=side down

        var impactForce = 2; // 1: Gentle Impact(soft landing on grass), 2: Moderate Landing (slightly rough, still manageable for grass), 3: Crash landing (water/ballena), 4: fatal impact (terrain / wrong landing)
        // Only the first touch of terrain or the landing zone counts as a landing; any other
        // collision, or a bounce, is ignored.
        if (!fallen && (col.collider.CompareTag("terrain") || isLandingZone))
        {
            fallen = true;
            // Vector3.Angle returns 0 to 180 degrees between the first contact normal and up. For
            // example, 20 gives 1 (correct), 40 keeps 2, and 60 gives 4.
            var angle = Vector3.Angle(col.GetContact(0).normal, Vector3.up);
            var velocity = col.relativeVelocity;
            var landingSpeedZAxis = velocity.z; // you see, speed is _relative_, thus we need to use velocities
            var landingSpeedXAxis = velocity.x;
            Debug.Log("Angle" + angle);
            if (angle > 45) orientation = 4;
            if (angle < -45) orientation = 3;
            if (angle <= 30 && angle >= -30) orientation = 1;

            // Graded from softest: x 5 with z 7 is gentle (1), and x 7 with z 5 stays moderate
            // (2). x 9 with z 9 is a crash (3), and z 13 is fatal (4).
            if (Math.Abs(landingSpeedXAxis) < 6.5 && Math.Abs(landingSpeedZAxis) < 7.5)
                impactForce = 1;
            else if (Math.Abs(landingSpeedXAxis) > 10 || Math.Abs(landingSpeedZAxis) > 12.5)
                impactForce = 4;
            else if (Math.Abs(landingSpeedXAxis) > 8.5 || Math.Abs(landingSpeedZAxis) > 10)
                impactForce = 3;

            // After reporting, the strong wind stops at once, while the weak wind and flapping
            // fade over 1.5 s and 3 s.
            _offboardingUI.Landed(isLandingZone, orientation, impactForce, false);
            strongWind.Stop();
            StartCoroutine(AudioFadeOut.FadeOut(weakWind, 1.5f));
            StartCoroutine(AudioFadeOut.FadeOut(flappingSound, 3.0f));
            landedWind.Play();
        }
    }
}
