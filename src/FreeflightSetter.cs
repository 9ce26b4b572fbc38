using UnityEngine;

public class FreeflightSetter : MonoBehaviour
{
    [SerializeField]
    private bool _isFreeflight = false;

    // Start is called before the first frame update
    void Start()
    {
        // Sets the shared static flag from this inspector value when the scene starts.
        Utils.FREE_FLIGHT = _isFreeflight;
    }
}
