/*
 * Plays the attack clip once through one audio source; Awake stores the latest instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource AudioSource;
    public AudioClip AttackClip;

    void Awake()
    {
        Instance = this;
    }

    public void AttackSound()
    {
        AudioSource.PlayOneShot(AttackClip);
    }
}
