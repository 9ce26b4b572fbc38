using UnityEngine;

public class Hand : MonoBehaviour
{
    [SerializeField] private Animator animator;

    /// <summary>
    /// Drives the same Grip float that AnimateHandOnInput sets.
    /// </summary>
    public void SetHand(float value)
    {
        animator.SetFloat("Grip", value);
    }
}
