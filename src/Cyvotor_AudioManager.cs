using UnityEngine;

/// <summary>
/// Plays sounds on one AudioSource that is kept across scene loads.
/// </summary>
public class Cyvotor_AudioManager
{
    private static Cyvotor_AudioManager m_inter;
    public static Cyvotor_AudioManager inter
    {
        get
        {
            if (m_inter == null)
            {
                m_inter = new Cyvotor_AudioManager();
            }
            return m_inter;
        }
    }

    private AudioSource m_audioSource;

    public void Play(Cyvotor_AudioSetting setting)
    {
        // A setting without a clip plays nothing.
        if (setting.clip == null)
        {
            return;
        }

        // Unity's == null is also true once the source's object has been destroyed.
        if (m_audioSource == null)
        {
            GameObject audioObject = new GameObject("Cyvotor_AudioManager");
            Object.DontDestroyOnLoad(audioObject);
            m_audioSource = audioObject.AddComponent<AudioSource>();
        }

        m_audioSource.PlayOneShot(setting.clip, setting.volume);
    }
}
