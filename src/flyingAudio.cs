using UnityEngine;

public class flyingAudio : MonoBehaviour
{
    public bool enabler = true;
    public AudioSource playAudio;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider collision)
    {
        // Plays once, on the first trigger entry by an object tagged Player.
        if (collision.tag == "Player" & enabler == true)
        {
            playAudio.Play();
            enabler = false;
        }
    }
}
