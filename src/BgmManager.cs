using UnityEngine;

public class BgmManager : MonoBehaviour
{
    /// <summary>
    /// Created on first access, like SeManager, so the manager exists without being placed in a
    /// scene.
    /// </summary>
    private static BgmManager _mInstance = null;

    private AudioSource _audioSource = null;

    public static BgmManager Instance
    {
        get
        {
            if (_mInstance == null)
            {
                var singletonObject = new GameObject("BgmManager");
                _mInstance = singletonObject.AddComponent<BgmManager>();
            }
            return _mInstance;
        }
    }

    /// <summary>
    /// The one source the background music plays on; callers set its volume (mute).
    /// </summary>
    public AudioSource CurrentAudioSource
    {
        get
        {
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
                _audioSource.loop = true;
                _audioSource.playOnAwake = false;
            }
            return _audioSource;
        }
    }

    //音楽を切り替えてすぐに再生する（ループ）
    public void PlayImmediately(string key)
    {
        // Clips are loaded from Resources/Audio/BGM by file name. A missing clip leaves the music
        // stopped.
        AudioClip data = Resources.Load("Audio/BGM/" + key) as AudioClip;

        AudioSource audio = CurrentAudioSource;
        audio.Stop();
        audio.clip = data;
        audio.loop = true;
        if (data != null)
        {
            audio.Play();
        }
    }

    //音楽を止める
    public void Stop()
    {
        CurrentAudioSource.Stop();
    }
}
