/*
 * Keeps one persistent audio object with a looping music channel and three effect channels, each a
 * separate AudioSource on its own child. Awake builds the children and applies the stored mute
 * settings. Every other method either sets volume and mute or puts a clip on a fixed channel and
 * plays or stops it. Each channel holds one clip at a time, so starting a sound replaces whatever
 * that channel was playing, and sounds that share a channel cut each other off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Set by the first instance to wake; later copies destroy their own game object.
    /// </summary>
    public static SoundManager instance;
    [Header("Game Music")]
    public AudioClip MM;
    public AudioClip GP;
    public AudioClip buttonClick;
    public AudioClip enemyDeath;
    public AudioClip levelFail;
    public AudioClip levelComplete;
    public AudioClip beep;
    public AudioClip typing;
    public AudioClip whooshSoundClip;
    public AudioClip coinAddSoundClip;
    public AudioClip cashAddSoundClip;
    public AudioClip powerAddSoundClip;
    public AudioClip weaponUnlockSoundClip;
    public AudioClip chapterUnlockSoundClip;
    public AudioClip weaponEquipSoundClip;
    public AudioClip droneDestruction;

    /// <summary>
    /// Child 0 carries the music source; children 1 to 3 carry the effect sources used by the
    /// methods below.
    /// </summary>
    private AudioSource MusicAudioSource;
    private AudioSource SoundAudioSourceOne;
    private AudioSource SoundAudioSourceTwo;
    private AudioSource SoundAudioSourceThree;
    #endregion

    private void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Keeps the object, and so its audio children and their playback, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
        
        // Four empty children are created so each AudioSource sits on its own object; the GetChild
        // indices below assume the object had no children before this loop.
        for (int i = 0; i < 4; i++)
        {
            GameObject temp = new GameObject();
            temp.transform.parent = transform;
        }

        MusicAudioSource = transform.GetChild(0).gameObject.AddComponent<AudioSource>();
        MusicAudioSource.playOnAwake = true;
        MusicAudioSource.loop = true;
        SoundAudioSourceOne = transform.GetChild(1).gameObject.AddComponent<AudioSource>();
        SoundAudioSourceTwo = transform.GetChild(2).gameObject.AddComponent<AudioSource>();
        SoundAudioSourceThree = transform.GetChild(3).gameObject.AddComponent<AudioSource>();
        // Volume always starts at 1; a stored sound or music status of 0 mutes the matching
        // channels.
        set_AudioListinerVolume(1, Constants.GetSoundStatus() == 0);
        set_AudioListinerMusic(1, Constants.GetMusicStatus() == 0);
    }

    /// <summary>
    /// Applies one volume and one mute flag to all three effect channels together; the music
    /// channel is left alone.
    /// </summary>
    public void set_AudioListinerVolume(float temp,bool isMute)
    {
        SoundAudioSourceOne.mute = isMute;
        SoundAudioSourceTwo.mute = isMute;
        SoundAudioSourceThree.mute = isMute;
        SoundAudioSourceOne.volume = temp;
        SoundAudioSourceTwo.volume = temp;
        SoundAudioSourceThree.volume = temp;
    }

    public void set_AudioListinerMusic(float temp,bool isMute)
    {
        MusicAudioSource.mute = isMute;
        MusicAudioSource.volume = temp;
    }

    /// <summary>
    /// Swaps the music clip and restarts it from the beginning; the source loops until stopped.
    /// </summary>
    public void playMusic_Sound(AudioClip temp)
    {
        MusicAudioSource.clip = temp;
        MusicAudioSource.Play();
    }

    public void GPStopMusic()
    {
        MusicAudioSource.Stop();
    }

    /// <summary>
    /// Plays the music clip already assigned, starting again from the beginning rather than from
    /// where GPStopMusic stopped it.
    /// </summary>
    public void gp_Sound_Resume()
    {
        MusicAudioSource.Play();
    }

    public void buttonClickSound()
    {
        SoundAudioSourceOne.clip = buttonClick;
        SoundAudioSourceOne.Play();
    }

    public void levelFail_Or_CompleteSound(AudioClip temp)
    {
        SoundAudioSourceTwo.clip = temp;
        SoundAudioSourceTwo.Play();
    }

    public void Stop_levelFail_Or_CompleteSound()
    {
        SoundAudioSourceTwo.Stop();
    }

    public void PlayFX(AudioClip temp)
    {
        SoundAudioSourceThree.clip = temp;

        SoundAudioSourceThree.Play();
    }

    public void PlayFX_Death()
    {
        SoundAudioSourceThree.clip = enemyDeath;

        SoundAudioSourceThree.Play();
    }

    public void PlayFX_Passed(AudioClip temp)
    {
        SoundAudioSourceThree.clip = temp;

        SoundAudioSourceThree.Play();
    }

    /// <summary>
    /// Passing true still assigns the beep clip but stops the channel, which also silences any
    /// other clip on channel one.
    /// </summary>
    public void beepSound(bool isMute = false)
    {
        SoundAudioSourceOne.clip = beep;
        if(isMute)
            SoundAudioSourceOne.Stop();
        else
            SoundAudioSourceOne.Play();
    }

    public void TypingSound(bool isMute = false)
    {
        SoundAudioSourceOne.clip = typing;
        if (isMute)
            SoundAudioSourceOne.Stop();
        else
            SoundAudioSourceOne.Play();
    }

    public void DroneDestruction(bool isMute = false)
    {
        SoundAudioSourceOne.clip = droneDestruction;
        if (isMute)
            SoundAudioSourceOne.Stop();
        else
            SoundAudioSourceOne.Play();
    }

    public void WhooshSound(bool isMute = false)
    {
        SoundAudioSourceTwo.clip = whooshSoundClip;
        if (isMute)
            SoundAudioSourceTwo.Stop();
        else
            SoundAudioSourceTwo.Play();
    }

    /// <summary>
    /// The clip is assigned at once but played only after the delay; whatever clip channel one
    /// holds when the delay ends is the one that plays.
    /// </summary>
    public void CashAddSound(float duration,bool isMute = false)
    {
        SoundAudioSourceOne.clip = cashAddSoundClip;
        if (isMute)
            SoundAudioSourceOne.Stop();
        else
            StartCoroutine(EffectDelayed(SoundAudioSourceOne,duration));
    }
    public void CoinAddSound(float duration,bool isMute = false)
    {
        SoundAudioSourceOne.clip = coinAddSoundClip;
        if (isMute)
            SoundAudioSourceOne.Stop();
        else
            StartCoroutine(EffectDelayed(SoundAudioSourceOne, duration));
    }
    public void PowerAddSound(float duration,bool isMute = false)
    {
        SoundAudioSourceOne.clip = powerAddSoundClip;
        if (isMute)
            SoundAudioSourceOne.Stop();
        else
            StartCoroutine(EffectDelayed(SoundAudioSourceOne, duration));
    }
    /// <summary>
    /// Waits in real time, so the delay is the same whether Time.timeScale is 0 or scaled.
    /// </summary>
    IEnumerator EffectDelayed(AudioSource source,float duration)
    {
        yield return new WaitForSecondsRealtime(duration);
        source.Play();
    }
    public void WeaponUnlockSound(bool isMute = false)
    {
        SoundAudioSourceTwo.clip = weaponUnlockSoundClip;
        if (isMute)
            SoundAudioSourceTwo.Stop();
        else
            SoundAudioSourceTwo.Play();
    }
    public void ChapterUnlockSound(bool isMute = false)
    {
        SoundAudioSourceOne.clip = chapterUnlockSoundClip;
        if (isMute)
            SoundAudioSourceOne.Stop();
        else
            SoundAudioSourceOne.Play();
    }
    public void WeaponEquipSound(bool isMute = false)
    {
        // With no equip clip set, channel one replays whatever clip it last held.
        if(weaponEquipSoundClip!=null)
            SoundAudioSourceOne.clip = weaponEquipSoundClip;
        if (isMute)
            SoundAudioSourceOne.Stop();
        else
            SoundAudioSourceOne.Play();
    }

}
