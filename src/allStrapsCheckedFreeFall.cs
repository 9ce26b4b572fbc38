/*
 * Sets isCompleted and hides the strap parent once all three straps and the computer report
 * activated; SceneSwitchFreeFall reads this flag. The check repeats every frame while the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using TMPro;

public class allStrapsCheckedFreeFall : MonoBehaviour
{
    public strapActivater leftStrap;
    public strapActivater rightStrap;
    public strapActivater downStrap;
    public strapActivater computer;
    public GameObject strapParent;
    public bool isCompleted;

    // Update is called once per frame
    void Update()
    {
        if (leftStrap.isActivated && rightStrap.isActivated && downStrap.isActivated && computer.isActivated)
        {
            isCompleted = true;
            strapParent.SetActive(false);

        }
    }
}
