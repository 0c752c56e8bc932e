using UnityEngine;

/// <summary>
/// Plays and stops the crowd cheer. Only one instance is kept.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource cheer;

    // Singleton
    public static SoundManager instance = null;

    private void Awake()
    {
        // Only 1 Singleton can exist
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public void PlayCheer()
    {
        cheer.Play();
    }

    public void StopCheer()
    {
        cheer.Stop();
    }
}
