using UnityEngine;
using TMPro;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// Door reaction: once armed, the first collision by an object tagged Player plays a sound, unlocks
/// the backpack and shows endText.
/// </summary>
public class Whoaah : MonoBehaviour
{
    public AudioSource playAudio;
    public AudioSource muteAudio;
    public bool enabler = false; // until they are allowed to play the sound
    public GameObject otherDoor;
    public TMP_Text canvasText;
    public string endText;
    public XRGrabInteractable backpackCollider;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {



        // The non-short-circuit & evaluates both sides but gives the same result as &&.
        if (collision.collider.tag == "Player" & enabler == true)
        {

            backpackCollider.enabled = true;
            muteAudio.mute = true;
            playAudio.Play();
            otherDoor.GetComponent<Whoaah>().enabler = false;
            enabler = false;
            canvasText.text = endText;
        }

    }
}
