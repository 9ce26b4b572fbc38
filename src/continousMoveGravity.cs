/*
 * Applies simple gravity to an XR rig's CharacterController. Update reads the chosen XR node's
 * primary 2D axis into inputAxis. FixedUpdate sphere-casts down from the controller's centre and
 * resets fallspeed to 0 when groundLayer is hit; otherwise it adds -9.81 per second to fallspeed.
 * In both cases it then moves the controller by fallspeed.
 */
using UnityEngine;
using UnityEngine.XR;
using Unity.XR.CoreUtils;

public class continousMoveGravity : MonoBehaviour
{
    public float speed = 1.0f;
    public XRNode inputSource;
    public LayerMask groundLayer;

    private float gravity = -9.81f;
    private float fallspeed;
    private XROrigin rig;
    private Vector2 inputAxis;
    private CharacterController character;

    // Start is called before the first frame update
    void Start()
    {
        character = GetComponent<CharacterController>();
        rig = GetComponent<XROrigin>();
    }

    // Update is called once per frame
    void Update()
    {
        InputDevices.GetDeviceAtXRNode(inputSource).TryGetFeatureValue(CommonUsages.primary2DAxis, out inputAxis);
    }

    private void FixedUpdate()
    {
        bool isGrounded = CheckIfGrounded();
        Debug.Log(isGrounded);

        if (isGrounded)
        {
            fallspeed = 0;
        }
        else {
            fallspeed += gravity * Time.fixedDeltaTime;
        }
        
        character.Move(Vector3.up * fallspeed * Time.fixedDeltaTime);

        Debug.Log(fallspeed);
    }

    bool CheckIfGrounded()
    {
        Vector3 rayStart = transform.TransformPoint(character.center);
        // The cast length is the centre's height plus 0.01, for example 1.01 for a centre at 1.
        float rayLength = character.center.y + 0.01f;
        bool hasHit = Physics.SphereCast(rayStart, character.radius, Vector3.down, out RaycastHit hitInfo, rayLength, groundLayer);
        return hasHit;
    }
}
