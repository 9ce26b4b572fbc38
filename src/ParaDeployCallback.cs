/*
 * Passes AnimationFinished calls on to ParaDeploy.ParachuteDeployed.
 */
using UnityEngine;

public class ParaDeployCallback : MonoBehaviour
{
    [SerializeField] private ParaDeploy paraDeployAnimation;

    public void AnimationFinished()
    {
        paraDeployAnimation.ParachuteDeployed();
    }
}
