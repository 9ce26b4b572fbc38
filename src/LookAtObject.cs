using UnityEngine;

public class LookAtObject : MonoBehaviour
{
    [SerializeField]
    private GameObject _object;

    // Update is called once per frame
    void Update()
    {
        // The direction is self minus target, so the forward axis points away from the object.
        transform.rotation = Quaternion.LookRotation(transform.position - _object.transform.position);
    }
}
