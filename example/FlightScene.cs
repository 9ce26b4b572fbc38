using TMPro;
using Tracker;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// The flight scene as its scene file would build it, and the engine's part in it: the deploy
/// clip's event, the hoops' triggers and the ground contact. Land is a square around the landing
/// zone at height 0; outside it is water.
/// </summary>
public class FlightScene
{
    public const float StartHeight = 1200f;
    public const float LandingZoneHalfSize = 50f;
    public const float LandHalfSize = 2000f;
    public const float HoopRadius = 15f;
    public const float DeployClipSeconds = 2f;

    public readonly GameObject body;
    public readonly GameObject left;
    public readonly GameObject right;
    public readonly GameObject hl;
    public readonly GameObject hr;
    public readonly GameObject rig;
    public readonly GameObject pullBall;
    public readonly GameObject pullParachute;
    public readonly GameObject backpack;
    public readonly GameObject paraDeploy;
    public readonly GameObject paraMain;
    public readonly GameObject handles;
    public readonly GameObject panel;
    public readonly Rigidbody rigidbody;
    public readonly Parachute parachute;
    public readonly XRGrabInteractable pullGrab;
    public readonly HandleCenter handleCenter;
    public readonly FlightTracker tracker;
    public readonly HoopController hoopController;
    public readonly AudioSource voiceOver;
    public readonly AudioSource warningSource;
    public readonly AudioSource errorSource;
    public readonly TextMeshProUGUI watch;
    public readonly TextMeshProUGUI[] results;
    public readonly Image border;
    public readonly AudioSource strongWind;
    public readonly AudioSource landedWind;
    public readonly InputAction resetAction = new InputAction();

    private readonly Collider bodyCollider;
    private readonly Collider landingZone;
    private readonly Collider terrain;
    private float? deployShownAt;
    private float lastY = StartHeight;
    private bool grounded;

    public FlightScene(bool freeFlight)
    {
        Engine.Set(Add<FreeflightSetter>("Free flight setter"), ("_isFreeflight", freeFlight));

        parachute = Add<Parachute>("Parachute", null, new Vector3(0, StartHeight, 0));
        body = parachute.gameObject;
        body.tag = "Player";
        rigidbody = body.AddComponent<Rigidbody>();
        rigidbody.mass = 90;
        bodyCollider = body.AddComponent<BoxCollider>();
        hl = Add<Transform>("hl", body.transform).gameObject;
        hr = Add<Transform>("hr", body.transform).gameObject;
        left = Hand("Left hand", -0.3f);
        right = Hand("Right hand", 0.3f);

        var playerController = Add<PlayerController>("XR rig", body.transform);
        rig = playerController.gameObject;
        var resetPoint = Add<Transform>("Reset point", body.transform);
        var leftRay = Add<Transform>("Left ray", rig.transform).gameObject;
        var rightRay = Add<Transform>("Right ray", rig.transform).gameObject;
        leftRay.SetActive(false);
        rightRay.SetActive(false);
        Engine.Set(playerController, ("resetPositionReference", InputActionReference.Create(resetAction)),
            ("resetTransform", resetPoint), ("player", rig), ("leftHand", left), ("rightHand", right),
            ("leftRay", leftRay), ("rightRay", rightRay), ("playerHead", rig.AddComponent<Camera>()));

        backpack = Add<Transform>("Backpack", body.transform, new Vector3(0, 0, -0.2f)).gameObject;
        var baseAttachPoint = Add<Transform>("Base attach point", backpack.transform, new Vector3(0, -0.3f, 0));
        pullGrab = Add<XRGrabInteractable>("Pull ball", body.transform, baseAttachPoint.position - body.transform.position);
        pullBall = pullGrab.gameObject;
        pullParachute = Add<Transform>("Pull parachute", body.transform).gameObject;
        paraDeploy = Add<ParaDeployCallback>("Deploy model", body.transform).gameObject;
        paraMain = Add<Transform>("Main canopy", body.transform, new Vector3(0, 5, 0)).gameObject;
        handleCenter = Add<HandleCenter>("Handles", body.transform);
        handles = handleCenter.gameObject;
        foreach (var part in new[] { paraDeploy, paraMain, handles })
            part.SetActive(false);

        var voiceOverManager = Add<VoiceOverManager>("Voice-over");
        voiceOver = voiceOverManager.gameObject.AddComponent<AudioSource>();
        Engine.Set(voiceOverManager, ("audioSource", voiceOver));
        Engine.Set(handleCenter, ("lo", Add<Transform>("Left handle", handles.transform, new Vector3(-0.4f, 1, 0)).gameObject),
            ("ro", Add<Transform>("Right handle", handles.transform, new Vector3(0.4f, 1, 0)).gameObject),
            ("lh", left), ("rh", right), ("leftHighlight", Add<Transform>("Left highlight", handles.transform).gameObject),
            ("rightHighlight", Add<Transform>("Right highlight", handles.transform).gameObject),
            ("voiceOverManager", voiceOverManager), ("Hoop1", new AudioClip { name = "Hoop1" }));

        tracker = Add<FlightTracker>("Flight tracker");
        var deploy = rig.AddComponent<ParaDeploy>();
        Engine.Set(deploy, ("parachute", body), ("paraDeploy", paraDeploy), ("paraMain", paraMain), ("handles", handles),
            ("pullParachute", pullParachute), ("backpack", backpack), ("pullableBall", pullBall), ("cameraTrans", rig),
            ("parentAttachPoint", backpack.transform), ("baseAttachPoint", baseAttachPoint),
            ("pullableAttachPoint", pullBall.transform), ("parachuteScript", parachute), ("_tracker", tracker),
            ("grabHandles", new AudioClip { name = "grabHandles" }), ("voiceOverManager", voiceOverManager));
        pullGrab.selectEntered.AddListener(args => deploy.SelectEntered());
        pullGrab.selectExited.AddListener(args => deploy.SelectExit());
        Engine.Set(paraDeploy.GetComponent<ParaDeployCallback>(), ("paraDeployAnimation", deploy));

        watch = Add<TextMeshProUGUI>("Watch");
        Engine.Set(Add<WatchController>("Watch controller"), ("meters", watch));
        var autoDeploy = Add<AutoDeploy>("Auto deploy");
        warningSource = autoDeploy.gameObject.AddComponent<AudioSource>();
        errorSource = autoDeploy.gameObject.AddComponent<AudioSource>();
        Engine.Set(autoDeploy, ("deployment", deploy), ("WarningY", 600), ("ErrorY", 450), ("parachute", parachute),
            ("warningSound", new AudioClip { name = "warning" }), ("errorSound", new AudioClip { name = "error" }),
            ("warningSource", warningSource), ("errorSource", errorSource));

        landingZone = Add<BoxCollider>("Landing zone");
        landingZone.tag = "landingzone";
        terrain = Add<BoxCollider>("Terrain");
        terrain.tag = "terrain";
        hoopController = Add<HoopController>("Hoops");
        Engine.Set(hoopController, ("landingZone", landingZone.transform));
        foreach (var height in new[] { 1000f, 700f, 300f })
        {
            var hoop = Add<Hoop>("Hoop", hoopController.transform, new Vector3(0, height, 0));
            hoop.gameObject.AddComponent<AudioSource>();
            Engine.Set(hoop, ("_ring", Add<Renderer>("Ring", hoop.transform).gameObject),
                ("_arrow", Add<Transform>("Arrow", hoop.transform).gameObject), ("_model", hoop.gameObject),
                ("_activeTexture", new Texture { name = "active" }), ("_inactiveTexture", new Texture { name = "inactive" }),
                ("_missSound", new AudioClip { name = "miss" }), ("_passSound", new AudioClip { name = "pass" }));
        }

        var ui = Add<OffboardingUI>("Offboarding UI");
        panel = Add<Transform>("Result panel", ui.transform).gameObject;
        panel.SetActive(false);
        border = Add<Image>("Border", panel.transform);
        results = new TextMeshProUGUI[9];
        string[] names = { "Header", "Landing zone", "Angle", "Speed", "Flight time", "Distance", "Average speed", "Deploy height", "Hoops" };
        for (int i = 0; i < results.Length; i++)
            results[i] = Add<TextMeshProUGUI>(names[i], panel.transform);
        Engine.Set(ui, ("playerController", playerController), ("_tracker", tracker), ("_hoopController", hoopController),
            ("_header", results[0]), ("_landingZoneScore", results[1]), ("_angleScore", results[2]), ("_speedScore", results[3]),
            ("_flightTime", results[4]), ("_distance", results[5]), ("_avgSpeed", results[6]), ("_deploy", results[7]),
            ("_hoopsPercentage", results[8]), ("_border", border.gameObject), ("_toggle", panel),
            ("voiceOverManager", voiceOverManager), ("landedSucces", new AudioClip { name = "landedSucces" }));
        foreach (var sound in new[] { "badLanding", "okLanding", "decentLanding", "greatLanding", "waterLanding" })
            Engine.Set(ui, (sound, ui.gameObject.AddComponent<AudioSource>()));

        strongWind = body.AddComponent<AudioSource>();
        landedWind = body.AddComponent<AudioSource>();
        var weakWind = body.AddComponent<AudioSource>();
        var flappingSound = body.AddComponent<AudioSource>();
        foreach (var wind in new[] { strongWind, weakWind, flappingSound })
            wind.Play();
        Engine.Set(parachute, ("left", left), ("right", right), ("hl", hl), ("hr", hr), ("parachute", body),
            ("strongWind", strongWind), ("weakWind", weakWind), ("flappingSound", flappingSound),
            ("landedWind", landedWind), ("fallSound", body.AddComponent<AudioSource>()), ("_tracker", tracker),
            ("_offboardingUI", ui));

        Engine.afterPhysics = AfterPhysics;
    }

    private GameObject Hand(string name, float x)
    {
        var hand = Add<ActionBasedController>(name, body.transform, new Vector3(x, 0, 0)).gameObject;
        hand.AddComponent<HapticFeedback>();
        hand.AddComponent<XRDirectInteractor>();
        return hand;
    }

    private static T Add<T>(string name, Transform parent = null, Vector3 localPosition = default) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = localPosition;
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    /// <summary>
    /// After each physics step: the deploy clip ends DeployClipSeconds after the deploy model shows,
    /// a shown hoop is triggered when the body passes through its ring, and land stops the body
    /// with one collision.
    /// </summary>
    private void AfterPhysics()
    {
        if (!paraDeploy.activeSelf)
            deployShownAt = null;
        else if ((deployShownAt ??= Time.time) + DeployClipSeconds <= Time.time + 1e-4f)
            paraDeploy.SendMessage("AnimationFinished");

        Vector3 position = body.transform.position;
        foreach (Transform hoop in hoopController.transform)
        {
            Vector3 offset = position - hoop.position;
            if (hoop.gameObject.activeInHierarchy && (lastY - hoop.position.y) * offset.y <= 0 &&
                new Vector3(offset.x, 0, offset.z).magnitude < HoopRadius)
                hoop.gameObject.SendMessage("OnTriggerEnter", bodyCollider);
        }
        lastY = position.y;

        if (position.y > 0 || Mathf.Abs(position.x) > LandHalfSize || Mathf.Abs(position.z) > LandHalfSize)
            return;
        Vector3 velocity = rigidbody.velocity;
        rigidbody.velocity = Vector3.zero;
        body.transform.position = new Vector3(position.x, 0, position.z);
        if (grounded)
            return;
        grounded = true;
        bool inZone = Mathf.Abs(position.x) <= LandingZoneHalfSize && Mathf.Abs(position.z) <= LandingZoneHalfSize;
        body.SendMessage("OnCollisionEnter", new Collision(inZone ? landingZone : terrain, velocity, Vector3.up));
    }
}
