/*
 * Forces the voice-over clip on the manager the first time any collider enters this trigger; later
 * entries are ignored.
 */
using UnityEngine;

public class HoopPlayVoiceOver : MonoBehaviour
{
    private bool _collided = false;
    public VoiceOverManager voiceOverManager;
    public AudioClip voiceOverClip;

    private void OnTriggerEnter(Collider other)
    {
        if (!_collided)
        {
            _collided = true;
            voiceOverManager.ForceClip(voiceOverClip);
        }
    }
}
