/*
 * Plays background music and one-shot sound effects through two inspector-assigned audio sources,
 * finding clips by enum name in serialized lists. The object survives scene loads, restores both
 * mute flags from PlayerPrefsSystem on wake and writes them back on change; volumes are only
 * clamped and applied. Music requests are keyed on the last requested track name, so asking again
 * for the current name does nothing, with or without a fade.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MusicSystem : SingletonMono<MusicSystem>
{
    [SerializeField]
    private AudioSource BGM;

    [SerializeField]
    private AudioSource Sound;

    [SerializeField]
    private BGMData[] ListBGM = null;

    [SerializeField]
    private SoundData[] ListSound = null;

    /// <summary>
    /// Last requested track; it is set before the clip lookup, so even a name with no list entry
    /// becomes current and a repeat request returns early.
    /// </summary>
    private BGMName BGMNameNow = BGMName.None;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        SetMusicManager();
    }

    void Start()
    {
    }

    void SetMusicManager()
    {
        BGM.mute = PlayerPrefsSystem.IsMuteBGM;
        Sound.mute = PlayerPrefsSystem.IsMuteSound;
    }

    public void PlayBGM(BGMName bgm, bool loop)
    {
        //Check if BGM Playing
        if (bgm == BGMNameNow)
        {
            return;
        }
        else
        {
            BGMNameNow = bgm;
        }

        //Set Loop
        BGM.loop = loop;

        //Find BGMData
        int index = Array.FindIndex(ListBGM, (bgmMatch) => { return bgmMatch.Name == bgm; });

        if (index == -1)
        {
            return;
        }

        //Get BGMData
        AudioClip audioClip = ListBGM[index].AudioClip;

        //Get BGMData
        if (audioClip != null)
        {
            //Play BGM
            if (BGM.clip != audioClip)
            {
                // Only a different clip is assigned and started; while muted the clip is stored
                // but not played, and SetBGMMute(false) later starts it because the source is not
                // playing.
                BGM.clip = audioClip;

                if (!BGM.mute)
                {
                    BGM.Play();
                }
            }
        }
    }

    public void PlaySound(SoundName sound)
    {
        int index = Array.FindIndex(ListSound, (soundMatch) => { return soundMatch.Name == sound; });

        if (index == -1)
        {
            return;
        }

        //Get SoundData
        AudioClip audioClip = ListSound[index].AudioClip;

        //Get SoundData
        if (audioClip != null)
        {
            // PlayOneShot lets overlapping effects share the single Sound source without cutting
            // each other off.
            Sound.PlayOneShot(audioClip);
        }
    }

    public void SetBGMMute(bool mute)
    {
        BGM.mute = mute;
        // The flag is saved through PlayerPrefsSystem, and unmuting starts the current clip if
        // nothing is playing.
        PlayerPrefsSystem.IsMuteBGM = BGM.mute;

        if (!BGM.mute && !BGM.isPlaying)
        {
            BGM.Play();
        }
    }

    public void SetSoundMute(bool mute)
    {
        Sound.mute = mute;
        PlayerPrefsSystem.IsMuteSound = Sound.mute;
    }

    public void SetBGMVolume(float value)
    {
        // Input outside 0..1 is clamped, for example 1.5 becomes 1; the volume is not saved.
        value = Mathf.Clamp01(value);

        BGM.volume = value;
    }

    public void SetSoundVolume(float value)
    {
        value = Mathf.Clamp01(value);

        Sound.volume = value;
    }

    public void PlayBGMFade(BGMName bgm, float fadeTotalTime, bool loop)
    {
        //Check if BGM Playing
        if (bgm == BGMNameNow)
        {
            return;
        }
        else
        {
            BGMNameNow = bgm;
        }

        //Set Loop
        BGM.loop = loop;

        //Find BGMData
        int index = Array.FindIndex(ListBGM, (bgmMatch) => { return bgmMatch.Name == bgm; });

        if (index == -1)
        {
            return;
        }

        //Get BGMData
        AudioClip audioClip = ListBGM[index].AudioClip;

        //Get BGMData
        if (audioClip != null)
        {
            // Fades back to the volume set before, muted or not; a track asked for meanwhile keeps
            // playing.
            float volume = BGM.volume;
            // Each half of fadeTotalTime goes to one fade: for example 2 seconds gives 1 second
            // down to silence, then the clip swap, then 1 second back up.
            BGM.DOFade(0, fadeTotalTime / 2).OnComplete(() =>
            {
                //Play BGM
                if (BGM.clip != audioClip && BGMNameNow == bgm)
                {
                    BGM.clip = audioClip;

                    if (!BGM.mute)
                    {
                        BGM.Play();
                    }
                }
                BGM.DOFade(volume, fadeTotalTime / 2);
            });
        }
    }

    [Serializable]
    public class BGMData
    {
        public BGMName Name;
        public AudioClip AudioClip;
    }

    [Serializable]
    public class SoundData
    {
        public SoundName Name;
        public AudioClip AudioClip;
    }
}
