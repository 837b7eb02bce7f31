/*
 * Plays background music on the AudioSource of its own GameObject, and sound effects on
 * short-lived or shared AudioSources, loading each clip from an asset bundle by name. Music is one
 * track at a time: PlayMusic remembers the name, LoadMusic fetches it in a coroutine, and
 * OnPlayMusic starts it once the clip is there. Effects go through PlayEffect or PlayStaticEffect.
 * These count a request per name, skip playback below the volume threshold, and then play a cached
 * clip or start LoadEffect, which caches clips by request count. The cache and unload limits stay
 * 0 until InitAssetsLoadLimit runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSoundManager : MonoBehaviour
{
    /// <summary>
    /// Volumes at or below this count as muted: the music setter stops the music, and PlayEffect
    /// skips effects below it.
    /// </summary>
    public static float MIN_SOUND_THRESHOLD = 0.09f;

    /// <summary>
    /// Number of effect bundle downloads between memory unload attempts: 30 at normal definition,
    /// 80 at high.
    /// </summary>
    public static int UNLOAD_UNUSED_ASSETS_NORMAL = 30;
    public static int UNLOAD_UNUSED_ASSETS_HIGH = 80;

    /// <summary>
    /// Cap on cached effect clips: 10 at normal definition, 20 at high.
    /// </summary>
    public static int MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL = 10;
    public static int MAX_UIRESIFNO_CACHE_AMOUNT_HIGH = 20;

    static CSoundManager _singleton;
    public static CSoundManager singleton
    {
        get
        {
            return _singleton;
        }
    }

    void Awake()
    {
        // singleton is null until this Awake runs; the Awake of a later instance takes the slot.
        _singleton = this;

        Init();
    }

    void OnDestroy()
    {
        StopAllCoroutines();

        dictSoundEffect.Clear();
        mapSoundHit.Clear();
    }

    void Init()
    {
        audioSoundBG = gameObject.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Until this runs, both limits are 0: each effect download tries to unload memory and no clip
    /// is cached.
    /// </summary>
    public void InitAssetsLoadLimit()
    {
        if (CGameApp.singleton.GetSystemDefinitionType() == CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH)
        {
            nSoundLoadLimit = UNLOAD_UNUSED_ASSETS_HIGH;
            nResCacheLimit = MAX_UIRESIFNO_CACHE_AMOUNT_HIGH;
        }
        else
        {
            nSoundLoadLimit = UNLOAD_UNUSED_ASSETS_NORMAL;
            nResCacheLimit = MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL;
        }
    }


    /// <summary>
    /// Creates the shared static-effect source on first use, as a child of this object. If the
    /// object exists but the source reference was lost, the source is fetched again from it.
    /// </summary>
    void CreateStaticSoundEffect()
    {
        if (goStaticSoundEffect == null)
        {
            goStaticSoundEffect = new GameObject("goStaticSoundEffect");
            goStaticSoundEffect.transform.parent = transform;

            audioStaticSourceEffect = goStaticSoundEffect.AddComponent<AudioSource>();

            DontDestroyOnLoad(goStaticSoundEffect);
        }

        if (audioStaticSourceEffect == null && goStaticSoundEffect != null)
        {
            audioStaticSourceEffect = goStaticSoundEffect.GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Cached effect clips by name, plus the number of play requests per name, which decides what
    /// stays cached.
    /// </summary>
    Dictionary<string, CSoundEffectInfo> dictSoundEffect = new Dictionary<string, CSoundEffectInfo>();
    Dictionary<string, int> mapSoundHit = new Dictionary<string, int>();

    GameObject goStaticSoundEffect;
    AudioSource audioStaticSourceEffect;

    AudioSource audioSoundBG;
    AudioClip audioClipBG;
    string strNameBG = string.Empty;
    float nMusicVolume = 1f;
    float nSoundVolume = 1f;

    int nSoundLoadCount;
    int nSoundLoadLimit;

    int nResCacheLimit;

    public float musicVolume
    {
        get
        {
            return nMusicVolume;
        }
        set
        {
            nMusicVolume = value;

            // Above the threshold, the new volume is applied and the current track is played;
            // PlayMusic does nothing if it is already playing. At or below the threshold the music
            // stops and the clip is dropped, so raising the volume again downloads the track
            // again.
            if (nMusicVolume > MIN_SOUND_THRESHOLD)
            {
                audioSoundBG.volume = nMusicVolume;
                PlayMusic();
            }
            else
            {
                StopMusic();
            }

            EventDispatcher.GameWorld.DispatchEvent("soundSettingChange");
        }
    }

    public float soundVolume
    {
        get
        {
            return nSoundVolume;
        }
        set
        {
            nSoundVolume = value;

            // Effect volume is read when each effect starts, so effects already playing keep their
            // volume.
            EventDispatcher.GameWorld.DispatchEvent("soundSettingChange");
        }
    }

    void AddSoundLoadHit(string strName)
    {
        // Counted on every play request, including muted ones.
        if (mapSoundHit.ContainsKey(strName))
        {
            mapSoundHit[strName]++;
        }
        else
        {
            mapSoundHit.Add(strName, 1);
        }
    }


    public void PlayMusic()
    {
        PlayMusic(strNameBG);
    }

    public void PlaySocialMusic(int nMapID)
    {
        string strFile = string.Format("socialMusic{0:d}", nMapID);
        PlayMusic(strFile);
    }

    public void PlayMusic(string strFileName)
    {
        if (strFileName.Length <= 0)
        {
            return;
        }

        // Same track, loaded and playing: nothing to do.
        if (strFileName.Equals(strNameBG) && audioClipBG != null && audioSoundBG.isPlaying)
        {
            return;
        }

        // A new name, or the same name with no clip, starts a download. The old clip reference is
        // dropped, but audioSoundBG keeps playing the old clip until OnPlayMusic swaps clips.
        if (!strFileName.Equals(strNameBG) || audioClipBG == null)
        {
            audioClipBG = null;
            strNameBG = strFileName;

            StartCoroutine(LoadMusic(strNameBG));
        }

        // Same name with a loaded but stopped clip: it is played at once.
        if (null != audioClipBG)
        {
            OnPlayMusic();
        }
    }

    public void StopMusic()
    {
        if (null != audioSoundBG)
        {
            // The clip is dropped as well, so the next PlayMusic downloads it again.
            audioSoundBG.Stop();
            audioClipBG = null;
        }
    }

    /// <summary>
    /// On success the clip is stored and played. Unload(false) frees the bundle but keeps the clip
    /// in memory.
    /// </summary>
    IEnumerator LoadMusic(string strFileName)
    {
        string strPath = CVersionManager.singleton.GetWWWFilePath(string.Format(CSoundEffectDefine.STR_MUSIC_FILE_PATH, strFileName));

        WWW www = new WWW(strPath);
        yield return www;

        if (www.error != null)
        {
            UnityEngine.Debug.LogError("load file failed " + strPath);
            yield break;
        }

        if (null == www.assetBundle) yield break;

        AudioClip audioClip = www.assetBundle.mainAsset as AudioClip;
        if (audioClip != null)
        {
            audioClipBG = audioClip;
        }
        OnPlayMusic();
        // AssetBundle.Unload有Warning bug
        www.assetBundle.Unload(false);
        www.Dispose();
    }

    void OnPlayMusic()
    {
        if (null == audioClipBG) return;
        if (null != audioSoundBG && nMusicVolume >= MIN_SOUND_THRESHOLD)
        {
            audioSoundBG.clip = audioClipBG;
            audioSoundBG.volume = nMusicVolume;
            audioSoundBG.Play();
        }
    }

    public void PlayEffect(string strFileName)
    {
        PlayEffect(strFileName, 1000);
    }

    /// <summary>
    /// nVolume is in thousandths, so 1000 is full. The final volume is nVolume / 1000 ×
    /// soundVolume; for example, 500 at soundVolume 0.8 gives 0.4.
    /// </summary>
    public void PlayEffect(string strFileName, int nVolume)
    {
        AddSoundLoadHit(strFileName);

        if (nSoundVolume < MIN_SOUND_THRESHOLD) return;

        OnPlayEffect(strFileName, nVolume, false);
    }

    public void PlayStaticEffect(string strFileName)
    {
        PlayStaticEffect(strFileName, 1000);
    }

    /// <summary>
    /// Static effects share one AudioSource, so starting one stops the previous one.
    /// </summary>
    public void PlayStaticEffect(string strFileName, int nVolume)
    {
        AddSoundLoadHit(strFileName);

        if (nSoundVolume < MIN_SOUND_THRESHOLD)
        {
            return;
        }

        CreateStaticSoundEffect();
        OnPlayEffect(strFileName, nVolume, true);
    }

    public void StopStaticEffect()
    {
        if (null != goStaticSoundEffect && null != audioStaticSourceEffect)
        {
            audioStaticSourceEffect.Stop();
        }
    }

    /// <summary>
    /// Fetches Sound/Effect/&lt;name&gt;.assetbundle; a failed download plays nothing and is not
    /// retried. A clip not yet cached is cached if there is room, or if it has more requests than
    /// some cached clip. It is played either way.
    /// </summary>
    IEnumerator LoadEffect(string strFileName, int nVolume, bool bStatic)
    {
        string strPath = CVersionManager.singleton.GetWWWFilePath(string.Format(CSoundEffectDefine.STR_EFFECT_FILE_PATH, strFileName));

        WWW www = new WWW(strPath);
        yield return www;

        if (www.error != null)
        {
            yield break;
        }

        if (null == www.assetBundle) yield break;

        AudioClip audioClip = www.assetBundle.mainAsset as AudioClip;
        if(audioClip != null)
        {
            if (!dictSoundEffect.ContainsKey(strFileName))
            {
                bool bCacheTexture = false;

                if (dictSoundEffect.Count < nResCacheLimit)
                {
                    bCacheTexture = true;
                }
                else
                {
                    // The new name's count is present because every path here starts in PlayEffect
                    // or PlayStaticEffect, which count the request first.
                    int nCountHit = mapSoundHit[strFileName];
                    foreach (KeyValuePair<string, CSoundEffectInfo> kv in dictSoundEffect)
                    {
                        int nCountHitCur = 0;
                        if (mapSoundHit.ContainsKey(kv.Key))
                        {
                            nCountHitCur = mapSoundHit[kv.Key];
                        }

                        // Example: the cache is full at 10 and the new clip has 4 requests. If
                        // cached clips are met with 6, 2 and 1 requests, the 2-request clip is
                        // dropped, as the first one found with fewer. If no cached clip has fewer
                        // requests, the new clip plays but is not cached.
                        if (nCountHitCur < nCountHit)
                        {
                            bCacheTexture = true;

                            dictSoundEffect.Remove(kv.Key);
                            break;
                        }
                    }
                }

                if (bCacheTexture)
                {
                    CSoundEffectInfo soundEffectInfo = new CSoundEffectInfo();
                    soundEffectInfo.audioClip = audioClip;

                    dictSoundEffect[strFileName] = soundEffectInfo;
                }
            }

            OnPlayEffect(audioClip, nVolume, bStatic);
        }

        // AssetBundle.Unload有Warning bug
        www.assetBundle.Unload(false);
        www.Dispose();
    }

    void OnPlayEffect(string strFileName, int nVolume, bool bStatic)
    {
        if (dictSoundEffect.ContainsKey(strFileName))
        {
            CSoundEffectInfo soundEffectInfo = dictSoundEffect[strFileName];
            OnPlayEffect(soundEffectInfo.audioClip, nVolume, bStatic);

            return;
        }

        // Each download counts towards nSoundLoadLimit; when the count reaches it, a memory unload
        // is tried and counting restarts. Cache hits do not count.
        StartCoroutine(LoadEffect(strFileName, nVolume, bStatic));

        nSoundLoadCount++;
        if(nSoundLoadCount != 0 && nSoundLoadCount >= nSoundLoadLimit)
        {
            nSoundLoadCount = 0;

            CGameApp.singleton.TryToUnloadMemory();
        }
    }

    void OnPlayEffect(AudioClip audioClip, int nVolume, bool bStatic)
    {
        if(audioClip == null)
        {
            return;
        }

        // Each ordinary effect gets a temporary child with its own AudioSource, destroyed after
        // the clip's length, so ordinary effects can overlap.
        if (!bStatic)
        {
            GameObject go = new GameObject(audioClip.name);
            go.transform.parent = transform;

            AudioSource audioSourceEffect = go.AddComponent<AudioSource>();
            audioSourceEffect.clip = audioClip;
            audioSourceEffect.volume = nVolume / 1000f * nSoundVolume;
            audioSourceEffect.loop = false;
            audioSourceEffect.rolloffMode = AudioRolloffMode.Linear;
            audioSourceEffect.Play();
            Destroy(go, audioClip.length);
        }
        else
        {
            if (null == audioStaticSourceEffect) return;

            audioStaticSourceEffect.Stop();

            audioStaticSourceEffect.clip = audioClip;
            audioStaticSourceEffect.volume = nVolume / 1000f * nSoundVolume;
            audioStaticSourceEffect.loop = false;
            audioStaticSourceEffect.rolloffMode = AudioRolloffMode.Linear;
            audioStaticSourceEffect.Play();
        }
    }

    public void PlayDuplicateStarEffect()
    {
        PlayEffect(string.Empty);
    }

    /// <summary>
    /// 比赛场鱼死声效
    /// </summary>
    /// <param name="deadVoiceID"></param>
    public void PlayFishDeadEffect(int deadVoiceID)
    {
        if (deadVoiceID > 0)
        {
            PlayEffect(string.Format(CSoundEffectDefine.FishDeadSound, deadVoiceID));
        }
    }
}
