using UnityEngine;

public class ContinousRotation : MonoBehaviour
{
    public Vector3 Turnspeed;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    void FixedUpdate()
    {
        // Turns by Turnspeed × 10 degrees every physics step, so the rate depends on the fixed
        // timestep.
        transform.Rotate(Turnspeed.x * 10, Turnspeed.y * 10, Turnspeed.z * 10);
    }
}
