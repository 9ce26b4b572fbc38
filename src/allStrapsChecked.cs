/*
 * Waits until all three straps are activated, then moves on to the pull step. It updates the text,
 * hides an object, switches the audio, arms the DeployPractise on pullScript through toggler,
 * enables the pull handle's grab, and turns itself off.
 */
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using TMPro;

public class allStrapsChecked : MonoBehaviour
{
    public strapActivater leftStrap;
    public strapActivater rightStrap;
    public strapActivater downStrap;
    public TMP_Text canvasText;
    public AudioSource prevAudio;
    public AudioSource nextAudio;
    [SerializeField] private GameObject deactivate;
    public GameObject pullScript;
    public XRGrabInteractable pullCollider;
    [SerializeField] private string nextText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (leftStrap.isActivated && rightStrap.isActivated && downStrap.isActivated)
        {
            canvasText.text = nextText;
            deactivate.SetActive(false);
            prevAudio.mute = true;
            nextAudio.Play();

            pullScript.GetComponent<DeployPractise>().toggler = true;
            pullCollider.enabled = true;
            enabled = false;
        }
    }
}
