/*
 * Base class whose Start stores the object tagged Player as parachute and logs an error if none is
 * found.
 */
using UnityEngine;

public abstract class ParachuteBehaviour : MonoBehaviour
{
    protected GameObject parachute;

    public void Start()
    {
        parachute = GameObject.FindWithTag("Player");
        if (parachute == null)
        {
            Debug.LogError("Parachute object is not tagged with Player!");
        }
    }
}
