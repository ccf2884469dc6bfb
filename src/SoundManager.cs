/*
 * Keeps one persistent audio manager with a music source and an effects source, looking clips up
 * by SoundType in mClips. Awake restores volumes from PlayerPrefs: music volume is the stored
 * music integer, and effects play at 0.5 when sound is positive or at 0 otherwise.
 */
using UnityEngine;



public class SoundManager : MonoBehaviour
{

    private static SoundManager m_Instance = null;

    public Sound[] mClips;
    public AudioSource mMusicSource;
    public AudioSource mSfxSource;

    public static SoundManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    private void Awake()
    {
        // A scene loaded again brings a second manager; the persistent one stays and the new one goes.
        if (m_Instance != null && m_Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        m_Instance = this;

        // Passing the component keeps its whole GameObject, so both audio sources survive scene
        // loads.
        DontDestroyOnLoad(this);
        SetMusicVolum(PlayerPrefs.GetInt("music"));
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            SetVolum(0.5f);
        }
        else
        {
            SetVolum(0);
        }

    }

    public void StopMusic()
    {
        mMusicSource.Pause();
    }

    public void ResumeMusic()
    {
        mMusicSource.Play();
    }

    public void PlayMusic(SoundType type, bool loop = true)
    {
        AudioClip clip = GetSoundByType(type);

        if (clip == null)
        {
            return;
        }

        mMusicSource.clip = clip;
        mMusicSource.loop = loop;
        mMusicSource.Play();
    }

    public void StopSfx()
    {
        mSfxSource.Stop();
    }

    public void PlaySfx(SoundType type)
    {
        AudioClip clip = GetSoundByType(type);

        if (clip == null)
        {
            return;
        }

        // PlayOneShot lets effects overlap on one source; StopSfx cuts all of them at once.
        mSfxSource.PlayOneShot(clip);
    }

    public void PlaySfx(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        mSfxSource.PlayOneShot(clip);
    }

    private AudioClip GetSoundByType(SoundType type)
    {
        // The first entry with a matching type wins; no match yields null, and both play methods
        // then do nothing.
        foreach (Sound sound in mClips)
        {
            if (sound.type == type)
            {
                return sound.clip;
            }
        }

        return null;
    }

    public void SetVolum(float number)
    {

        mSfxSource.volume = number;
    }
    public void SetMusicVolum(float number)
    {

        mMusicSource.volume = number;
    }
}
