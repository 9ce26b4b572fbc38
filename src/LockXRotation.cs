using UnityEngine;

public class LockXRotation : MonoBehaviour
{
    public GameObject cameraTrans;
    public Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the camera at a fixed world-space offset and copies only its yaw, so pitch and
        // roll stay at zero.
        transform.position = cameraTrans.transform.position - offset;
        // Keep the object's X-axis rotation locked at 0, but allow Y-axis rotation to follow the camera's Y-axis rotation.
        transform.eulerAngles = new Vector3(0, cameraTrans.transform.eulerAngles.y, 0);
    }
}
