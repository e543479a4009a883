/*
 * Plays looping background music on one AudioSource and short effects on a pool of extra
 * AudioSources on the same GameObject. Both are gated by the PlayerPrefs key AudioManagerOn_Off,
 * where 1 or a missing key means on. PlayBg creates the background source lazily, and PlaySound
 * takes a pooled source or adds one that Recycle returns after the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : UnityDoDesSingle<AudioManager>
{
    private AudioSource BgAudio;

    public void PlayBg(string bgname)
    {
        PlayBg(Resources.Load<AudioClip>("Audio/"+bgname));
    }

    /// <summary>
    /// The background source is created on the first call; every call plays the clip it is given.
    /// </summary>
    public void PlayBg(AudioClip bgClip)
    {
        if (BgAudio == null)
        {
            BgAudio=this.gameObject.AddComponent<AudioSource>();

            BgAudio.loop = true;
            BgAudio.playOnAwake = true;
        }
        BgAudio.clip = bgClip;

        BgAudio.Play();
        // The clip is assigned and started even while audio is off, then paused at once, so a
        // later SetAudioOn_Off(true) resumes it.
        if (PlayerPrefs.GetInt("AudioManagerOn_Off",1)!=1)
        {
            BgAudio.Pause();
        }
    }

    public void  PauseBg()
    {
        if (PlayerPrefs.GetInt("AudioManagerOn_Off", 1) != 1)
        {
            return;
        }
        if (BgAudio != null)
        {
            BgAudio.Pause();
        }
    }

    public void SetBgVolume(float volume)
    {
        if (BgAudio != null)
        {
            BgAudio.volume = volume;
        }
    }

    /// <summary>
    /// Idle effect sources waiting for reuse; a playing source is out of this list until Recycle
    /// adds it back.
    /// </summary>
    List<AudioSource> usableSource = new List<AudioSource>(); 
    public void PlaySound(AudioClip clip,float delaytime=0)
    {
        if (PlayerPrefs.GetInt("AudioManagerOn_Off", 1) != 1)
        {
            return;
        }
        AudioSource s = GetUsableSource();
        
        s.clip = clip;
        s.spatialBlend = 0.4f;
        s.volume = 1;
        s.Play();
        s.loop = false;
        s.maxDistance = 0;
        // A source rejoins the pool only after its clip's length has passed, so overlapping sounds
        // each hold their own source.
        StartCoroutine(Recycle(s, clip.length));

    }

    public void PlaySound(string path, float delaytime = 0)
    {
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + path);
        PlaySound(clip, delaytime);

       
    }

    private IEnumerator Recycle(AudioSource source,float time)
    {
        yield return new WaitForSeconds(time);
        source.Stop();
        usableSource.Add(source);
    }
    public void SetAudioOn_Off(bool isOn)
    {
       
        PlayerPrefs.SetInt("AudioManagerOn_Off", isOn ? 1:0);
        if (BgAudio != null)
        {
            if (isOn)
            {
                BgAudio.Play();
            }
            else
            {
            BgAudio.Pause();
            }
        }
    }
    public bool GetAudioOn_Off()
    {
        return PlayerPrefs.GetInt("AudioManagerOn_Off", 1)==1;
    }

    /// <summary>
    /// Takes the first idle source in the list; when none is idle a new AudioSource is added, so
    /// the pool grows to the peak number of overlapping sounds.
    /// </summary>
    private AudioSource GetUsableSource()
    {
        AudioSource audioSource;
        if (usableSource.Count <= 0)
        {
            audioSource = this.gameObject.AddComponent<AudioSource>();

        }
        else
        {
            audioSource = usableSource[0];
            usableSource.Remove(audioSource);

        }
        return audioSource;
    }

}
