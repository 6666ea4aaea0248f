/*
 * Plays background music and sound effects from clips loaded into one name-keyed table. Init must
 * run first: it builds the GameObject hierarchy, the single looping music source and the empty
 * collections that every other method uses. LoadMusicClip and LoadSoundClip fill mAudios from the
 * Audio/Music/ and Audio/Sound/ resource folders, and ChangeMusic, AddSound and AddLoopSound look
 * clips up there by name. Each one-shot sound gets its own GameObject, which Update destroys once
 * it stops playing unless it is in the pause list. Looping sounds stay in mLoopSounds until they
 * are removed, and the volume properties push every change onto the live sources.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : BaseManager<AudioManager>
{
    private const string mMusicPath = "Audio/Music/";
    private const string mSoundPath = "Audio/Sound/";

    public GameObject AudioRoot, MusicRoot, SoundRoot, AudioListener;
    /// <summary>
    /// Assigning this property also sets the music source's volume; writing mMusicValue directly
    /// does not.
    /// </summary>
    public float m_MusicValue
    {
        get { return mMusicValue; }
        set
        {
            mMusicValue = value;
            updateMusicValue();
        }
    }

    /// <summary>
    /// Assigning this property re-applies the value to every one-shot and looping source, while
    /// writing mSoundValue directly only affects sources created later.
    /// </summary>
    public float m_SoundValue
    {
        get { return mSoundValue; }
        set
        {
            mSoundValue = value;
            updateSoundValue();
        }
    }

    /// <summary>
    /// Music and sound clips share this table, keyed by the bare name without its folder, so
    /// loading a sound with the same name as a music clip replaces that clip.
    /// </summary>
    public Dictionary<string, AudioClip> mAudios;//音频资源
    /// <summary>
    /// Set by ChangeMusic and cleared by StopMusic but not by PauseMusic, so ResumeMusic restarts
    /// music after a pause but not after a stop.
    /// </summary>
    private bool isPlayingMusic;
    public AudioSource mMusic;//音乐池
    public List<AudioSource> mSounds;//音效池
    /// <summary>
    /// One-shot sources paused by PauseSound. Update skips these when it cleans up stopped sources,
    /// because a paused AudioSource reports isPlaying as false.
    /// </summary>
    private List<AudioSource> mPauseSounds;//暂停的音效
    /// <summary>
    /// Looping sources keyed by the caller's own name (the pName of AddLoopSound), not by the clip
    /// name.
    /// </summary>
    public Dictionary<string, AudioSource> mLoopSounds;//音效池

    /// <summary>
    /// Volumes saved by CloseMusic and CloseSound and restored by the Open methods. They start at
    /// 1, so opening before any close gives full volume.
    /// </summary>
    private float mPreMusicValue = 1;
    private float mPreSoundValue = 1;
    /// <summary>
    /// 音乐音量
    /// </summary>
    public float mMusicValue = 1;
    /// <summary>
    /// 音效音量
    /// </summary>
    public float mSoundValue = 1;

    public override bool Init(params object[] pParas)
    {
        AudioRoot = new GameObject("AudioManager");
        DontDestroyOnLoad(AudioRoot);

        MusicRoot = new GameObject("MusicRoot");
        DontDestroyOnLoad(MusicRoot);
        MusicRoot.SetParent(AudioRoot);

        SoundRoot = new GameObject("SoundRoot");
        DontDestroyOnLoad(SoundRoot);
        SoundRoot.SetParent(AudioRoot);

        AudioListener = new GameObject("AudioListener");
        DontDestroyOnLoad(AudioListener);
        AudioListener.SetParent(AudioRoot);
        AudioListener.AddComponent<AudioListener>();

        // The music object is created on its own and moved under MusicRoot below. Its source stays
        // stopped until ChangeMusic assigns a clip.
        GameObject music = new GameObject("Music");
        mMusic = music.AddComponent<AudioSource>();
        mMusic.Stop();
        mMusic.loop = true;
        mSounds = new List<AudioSource>();
        mPauseSounds = new List<AudioSource>();

        music.SetParent(MusicRoot);

        mAudios = new Dictionary<string, AudioClip>();
        mLoopSounds = new Dictionary<string, AudioSource>();

        m_IsInit = true;
        return true;
    }
    public void StopAudio()
    {
        StopMusic();
        StopSound();
        StopLoopSound();
    }
    public void PauseAudio()
    {
        PauseMusic();
        PauseSound();
        PauseLoopSound();
    }
    public void ResumeAudio()
    {
        ResumeMusic();
        ResumeSound();
        ResumeLoopSound();
    }
    /// <summary>
    /// Closing only mutes, by setting both volumes to 0 and saving the previous levels; what is
    /// playing does not change.
    /// </summary>
    public void CloseAudio()
    {
        CloseMusic();
        CloseSound();
    }
    public void OpenAudio()
    {
        OpenMusic();
        OpenSound();
    }
    /// <summary>
    /// An unknown name only logs a message and leaves any current music playing.
    /// </summary>
    public void ChangeMusic(string pMusicName)
    {
        if (mAudios.ContainsKey(pMusicName))
        {
            mMusic.clip = mAudios[pMusicName];
            mMusic.Play();
            mMusic.volume = m_MusicValue;
            isPlayingMusic = true;
        }
        else
        {
            Debug.Log(pMusicName + "音乐不存在");
        }

    }
    public void StopMusic()
    {
        isPlayingMusic = false;
        mMusic.Stop();
    }
    public void PauseMusic()
    {
        mMusic.Pause();
    }
    public void ResumeMusic()
    {
        if (isPlayingMusic)//如果存在musicclip
        {
            mMusic.Play();
        }
    }
    private void updateMusicValue()
    {
        mMusic.volume = mMusicValue;
    }
    public void SetMusicValue(float pValue)
    {
        m_MusicValue = pValue;
    }
    public void CloseMusic()
    {
        // Saving only a positive volume keeps repeated closes from losing the level. At 0.7, the
        // first close saves 0.7 and sets 0, a second close leaves the saved 0.7, and OpenMusic
        // restores 0.7.
        if (m_MusicValue > 0)
        {
            mPreMusicValue = m_MusicValue;
        }
        m_MusicValue = 0;
    }
    public void OpenMusic()
    {
        SetMusicValue(mPreMusicValue);
        updateMusicValue();
    }
    /// <summary>
    /// Each call creates a new GameObject with its own source, so the same clip can overlap itself.
    /// A name that is not in mAudios is ignored without any message.
    /// </summary>
    public void AddSound(string pSoundName)
    {
        if (mAudios.ContainsKey(pSoundName))
        {
            GameObject go = new GameObject();
            AudioSource source = go.AddComponent<AudioSource>();
            go.SetParent(SoundRoot);
            source.clip = mAudios[pSoundName];
            source.volume = m_SoundValue;
            source.Play();
            mSounds.Add(source);
        }
    }
    /// <summary>
    /// If pName is already registered, its existing source restarts with the new pitch and the
    /// current volume, and pSoundName is ignored. Otherwise a new looping source is created, but
    /// only when the clip exists.
    /// </summary>
    public void AddLoopSound(string pSoundName, string pName, float speed = 1)
    {
        if (mLoopSounds.ContainsKey(pName))
        {
            mLoopSounds[pName].Play();
            mLoopSounds[pName].pitch = speed;
            mLoopSounds[pName].volume = m_SoundValue;
        }
        else
        {
            if (mAudios.ContainsKey(pSoundName))
            {
                GameObject go = new GameObject();
                AudioSource source = go.AddComponent<AudioSource>();
                go.SetParent(SoundRoot);
                source.clip = mAudios[pSoundName];
                source.volume = m_SoundValue;
                source.loop = true;
                source.Play();
                source.pitch = speed;
                mLoopSounds.Add(pName, source);
            }
        }
    }
    public void RemoveLoopSound(string pName)
    {
        Debug.Log("step1");
        if (mLoopSounds.ContainsKey(pName))
        {
            Debug.Log("step2");
            mLoopSounds[pName].Stop();
            GameObject.Destroy(mLoopSounds[pName].gameObject);
            mLoopSounds.Remove(pName);
        }
    }
    public void StopLoopSound(string pName)
    {
        if (mLoopSounds.ContainsKey(pName))
        {
            mLoopSounds[pName].Stop();
        }
    }
    /// <summary>
    /// Changes only the looping sources and leaves mSoundValue as it is, so the next assignment to
    /// m_SoundValue overwrites these volumes.
    /// </summary>
    public void SetLoopSoundValue(float value)
    {
        foreach (KeyValuePair<string, AudioSource> item in mLoopSounds)
        {
            item.Value.volume = value;
        }
    }
    /// <summary>
    /// Clearing the pause list first lets Update destroy the stopped sources afterwards.
    /// </summary>
    public void StopSound()
    {
        mPauseSounds.Clear();
        for (int i = 0; i < mSounds.Count; i++)
        {
            mSounds[i].Stop();
        }
    }
    public void StopLoopSound()
    {
        foreach (KeyValuePair<string, AudioSource> item in mLoopSounds)
        {
            item.Value.Stop();
        }
    }
    /// <summary>
    /// Recording each paused source protects it from Update's cleanup until ResumeSound or
    /// StopSound clears the list.
    /// </summary>
    public void PauseSound()
    {
        for (int i = 0; i < mSounds.Count; i++)
        {
            mSounds[i].Pause();
            mPauseSounds.Add(mSounds[i]);
        }
    }
    public void PauseLoopSound()
    {
        foreach (KeyValuePair<string, AudioSource> item in mLoopSounds)
        {
            item.Value.Pause();
        }
    }
    /// <summary>
    /// Clearing the list hands every source back to Update's cleanup once it stops playing.
    /// </summary>
    public void ResumeSound()
    {
        mPauseSounds.Clear();
        for (int i = 0; i < mSounds.Count; i++)
        {
            mSounds[i].Play();
        }
    }
    public void ResumeLoopSound()
    {
        foreach (KeyValuePair<string, AudioSource> item in mLoopSounds)
        {
            item.Value.Play();
        }
    }
    private void updateSoundValue()
    {
        foreach (KeyValuePair<string, AudioSource> item in mLoopSounds)
        {
            item.Value.volume = mSoundValue;
        }
        for (int i = 0; i < mSounds.Count; i++)
        {
            mSounds[i].volume = mSoundValue;
        }
    }
    public void SetSoundValue(float pValue)
    {
        m_SoundValue = pValue;
    }
    public void CloseSound()
    {
        if (m_SoundValue > 0)
        {
            mPreSoundValue = m_SoundValue;
        }
        m_SoundValue = 0;
    }
    public void OpenSound()
    {
        SetSoundValue(mPreSoundValue);
    }
    /// <summary>
    /// The clip is stored under pName alone, so a later load of the same name overwrites the entry.
    /// </summary>
    public void LoadMusicClip(string pName)
    {
        string path = mMusicPath + pName;
        AudioClip clip = ResourcesLoader.loadResource<AudioClip>(path);
        mAudios[pName] = clip;
    }
    public void LoadMusicClip(string[] pName)
    {
        for (int i = 0; i < pName.Length; i++)
        {
            LoadMusicClip(pName[i]);
        }
    }

    public void LoadSoundClip(string pName)
    {
        string path = mSoundPath + pName;
        AudioClip clip = ResourcesLoader.loadResource<AudioClip>(path);
        mAudios[pName] = clip;
    }
    public void LoadSoundClip(string[] pName)
    {
        for (int i = 0; i < pName.Length; i++)
        {
            LoadSoundClip(pName[i]);
        }
    }

    public void CleanSound()
    {
        for (int i = 0; i < mSounds.Count; i++)
        {
            GameObject.Destroy(mSounds[i].gameObject);
        }
        mSounds.Clear();
        mPauseSounds.Clear();
        // Keys are copied first because RemoveLoopSound removes entries, and removing from a
        // Dictionary while enumerating it throws.
        List<string> keys = new List<string>(mLoopSounds.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            RemoveLoopSound(keys[i]);
        }

    }
    public void CleanMusic()
    {
        StopMusic();
        mMusic.clip = null;
    }

    /// <summary>
    /// Music and sounds are cleared and the table emptied before ResourcesLoader.unLoadUnuseAsset
    /// runs, so this manager no longer references these clips when unused assets are released.
    /// </summary>
    public void CleanClip()
    {
        CleanMusic();
        CleanSound();
        mAudios.Clear();
        ResourcesLoader.unLoadUnuseAsset();
    }
    /// <summary>
    /// Removes and destroys every one-shot source that is neither playing nor paused. The i-- steps
    /// back so the element that shifted into the removed slot is still checked.
    /// </summary>
    public override void Update(float SecTime)
    {
        for (int i = 0; i < mSounds.Count; i++)
        {
            if (!mSounds[i].isPlaying && !mPauseSounds.Contains(mSounds[i]))
            {
                AudioSource source = mSounds[i];
                mSounds.Remove(source);
                GameObject.Destroy(source.gameObject);
                i--;
            }
        }
    }
}
