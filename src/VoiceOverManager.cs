using UnityEngine;

/// <summary>
/// Plays the voice-over lines through one AudioSource, one line at a time.
/// </summary>
public class VoiceOverManager : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;

    /// <summary>
    /// Cuts off the line that is playing and plays clip at once.
    /// </summary>
    public void ForceClip(AudioClip clip)
    {
        audioSource.Stop();
        audioSource.clip = clip;
        audioSource.Play();
    }
}
