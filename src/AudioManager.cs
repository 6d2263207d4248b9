/*
 * Keeps one click-sound player alive across scene loads and plays its clip only while the stored
 * sound setting is on.
 */
using UnityEngine;

/// <summary>
/// Plays the button click sound while sound is on.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance { get; private set; }

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip buttonClickClip;

    private void Awake()
    {
        // The first copy becomes the instance and survives loads; a copy built by a later MainMenu
        // load destroys its own object.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void PlayButtonClickSound()
    {
        if (PrefManager.IsSound())
        {
            audioSource.PlayOneShot(buttonClickClip);
        }
    }
}
