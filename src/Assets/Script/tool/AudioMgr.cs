/*
 * Plays sound effects and one music track through a singleton that is created on first access on a
 * new GameObject. An effect reuses any stopped AudioSource and adds a new one only when all are
 * busy, so the pool grows to the largest number of overlapping effects. Music has its own source,
 * and starting a track first stops the previous track and its completion coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/**音效和背景音乐*/
public class AudioMgr : MonoBehaviour
{
    private static AudioMgr _instance;
    public static AudioMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AudioMgr").AddComponent<AudioMgr>();
            }
            return _instance;
        }
    }

    public bool isPlaySound = true;
    private AudioSource musicSource;
    private IEnumerator musicTor;
    private List<AudioSource> soundAry = new List<AudioSource>();

    public void playSound(string path)
    {
        // isPlaySound mutes only effects; music ignores it.
        if (!isPlaySound)
        {
            return;
        }
        AudioSource source = null;
        for (int i = 0; i < soundAry.Count; i++)
        {
            if (!soundAry[i].isPlaying)
            {
                source = soundAry[i];
                break;
            }
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            soundAry.Add(source);
        }
        source.clip = Resources.Load<AudioClip>(path);
        source.Play();
    }

    /**播放背景音乐，播完后回调onComplete*/
    public void playMusic(string path, UnityAction onComplete)
    {
        stopMusic();
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
        }
        musicSource.clip = Resources.Load<AudioClip>(path);
        musicSource.Play();
        // onComplete is timed from the clip length by a coroutine rather than by the source
        // finishing, so stopMusic must cancel it or it would still fire.
        musicTor = TimerDelay.DelayToInvoke(onComplete, musicSource.clip.length);
        StartCoroutine(musicTor);
    }

    public void stopMusic()
    {
        if (musicTor != null)
        {
            StopCoroutine(musicTor);
            musicTor = null;
        }
        if (musicSource != null)
        {
            musicSource.Stop();
        }
    }
}
