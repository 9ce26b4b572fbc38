/*
 * Moves 3% of the remaining gap to the target each physics step, so it eases in.
 */
using UnityEngine;

public class TargetFollower : MonoBehaviour
{
    public Transform target;

    private void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, target.position, 0.03f);
    }
}
