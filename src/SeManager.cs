/*
 * Plays sound effects loaded from Resources under Audio/SE. It keeps one AudioSource per key, all
 * on a single lazily created GameObject. AudioSet must register a key before Play or Stop use it,
 * since both index the dictionary directly. The PlayImmediately methods register and play in one
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeManager : MonoBehaviour
{
    private static SeManager _mInstance = null;

    private Dictionary<string, AudioSource> _audioPool
        = new Dictionary<string, AudioSource>();

    public static SeManager Instance
    {
        get
        {
            if (_mInstance == null)
            {
                // Created on first access when no instance is stored; nothing here sets _mInstance
                // from a component already in the scene.
                var singletonObject = new GameObject("SeManager");
                _mInstance = singletonObject.AddComponent<SeManager>();
            }
            return _mInstance;
        }
    }

    //音楽再生するクラスを登録
    public void AudioSet(string keyName)
    {
        if (!_audioPool.ContainsKey(keyName))
        {
            // A missing clip or an already registered key leaves the pool as it is, so repeat
            // calls reuse the existing source.
            AudioClip data = Resources.Load("Audio/SE/" + keyName) as AudioClip;

            if (data != null)
            {
                AudioSource audioComponent = gameObject.AddComponent<AudioSource>();
                audioComponent.clip = data;

                //辞書型に登録
                _audioPool.Add(keyName, audioComponent);
            }
            else
            {
                //Error
            }
        }
        else
        {
            //Error
        }
    }
    public void Play(string audioKey, bool isLoop = false, bool isAwake = false)
    {
        // Throws KeyNotFoundException for a key that was never registered, including one whose
        // clip failed to load.
        AudioSource audio = _audioPool[audioKey];
        audio.loop = isLoop;
        audio.playOnAwake = isAwake;
        audio.Play();
    }

    //音楽再生を止める
    public void Stop(string key)
    {
        _audioPool[key].Stop();
    }

    //音楽再生
    public void PlayImmediately(string key)
    {
        AudioSet(key);
        Play(key, false, false);
    }

    public void PlayImmediatelyLoop(string key)
    {
        AudioSet(key);
        Play(key, true, false);
    }
}
