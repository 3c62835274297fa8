/*
 * Gives the game one persistent sound service that plays and stops effects and background music
 * through the SoundObject pool and ties their mute state to per-stage settings. The first read of
 * Instance finds or creates the component, makes its transform the SoundObject root, registers for
 * setting changes and switches to the lobby stage. A stage change stops all sounds immediately and
 * reapplies that stage's BGM and sound settings. Setting changes are applied only when they belong
 * to the current stage. Fade options are a fixed 0.5 s.
 */
using UnityEngine;

using System;
using DrareVo.Common;

using UnityObject = UnityEngine.Object;

public class SoundSystem : MonoBehaviour
{
    public enum StageState
    {
        Ready,

        Lobby,
        Poker,
        Gostop,
        Casino,
        VIPPoker,
    }

    /// <summary>
    /// Starts as Ready, the enum default, so the first assignment of Lobby counts as a change and
    /// applies the lobby settings.
    /// </summary>
    private StageState state;

    private static SoundSystem instance = null;
    public static SoundSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = UnityEngine.Object.FindObjectOfType(typeof(SoundSystem)) as SoundSystem;
                if (instance == null)
                {
                    GameObject go = new GameObject("SoundSystem");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<SoundSystem>();
                }
                // The SoundObject root is set before Initialize, because Initialize switches stage
                // and that stops sounds through the pool.
                SoundObject.Initialize(instance.transform);
                instance.Initialize();
            }
            return instance;
        }
    }

    public static bool IsActive
    {
        get
        {
            return instance != null;
        }
    }

    public StageState State
    {
        get
        {
            return state;
        }
        set
        {
            if (state != value)
            {
                state = value;
                OnChangeStage(value);
            }
        }
    }
    
    /// <summary>
    /// Only the live singleton unregisters its handler, and only when SettingSystem reports itself
    /// active.
    /// </summary>
    protected void OnDestroy()
    {
        if (instance == this)
        {
            if (SettingSystem.IsActive)
            {
                SettingSystem.Instance.RemoveHandler(OnSettings);
            }
            instance = null;
        }
    }

    void Initialize()
    {
        SettingSystem.Instance.AddHandler(OnSettings);
        State = StageState.Lobby;
    }

    /// <summary>
    /// Stops every effect and all background music without fading before the new stage's mute
    /// settings are applied.
    /// </summary>
    void OnChangeStage(StageState state)
    {
        StopSound(null, false);
        StopBGM(null, false);

        switch (state)
        {
        case StageState.Lobby:
            OnSettings(SettingSystem.SettingTypes.LobbyBGM);
            OnSettings(SettingSystem.SettingTypes.LobbySound);
            break;
        case StageState.Poker:
            OnSettings(SettingSystem.SettingTypes.PokerBGM);
            OnSettings(SettingSystem.SettingTypes.PokerSound);
            break;
        case StageState.Gostop:
            OnSettings(SettingSystem.SettingTypes.GostopBGM);
            OnSettings(SettingSystem.SettingTypes.GostopSound);
            break;
        case StageState.Casino:
            OnSettings(SettingSystem.SettingTypes.CasinoBGM);
            OnSettings(SettingSystem.SettingTypes.CasinoSound);
            break;
        case StageState.VIPPoker:
            OnSettings(SettingSystem.SettingTypes.VIPPokerBGM);
            OnSettings(SettingSystem.SettingTypes.VIPPokerSound);
            break;
        }
    }

    /// <summary>
    /// Changes of settings types that belong to other stages are ignored, as are any types other
    /// than BGM and sound.
    /// </summary>
    public void OnSettings(SettingSystem.SettingTypes type)
    {
        if (state == StageState.Lobby)
        {
            if (type == SettingSystem.SettingTypes.LobbyBGM)
            {
                UpdateBGM(type);
            }
            else if (type == SettingSystem.SettingTypes.LobbySound)
            {
                UpdateSound(type);
            }
        }
        else if (state == StageState.Poker)
        {
            if (type == SettingSystem.SettingTypes.PokerBGM)
            {
                UpdateBGM(type);
            }
            else if (type == SettingSystem.SettingTypes.PokerSound)
            {
                UpdateSound(type);
            }
        }
        else if (state == StageState.Gostop)
        {
            if (type == SettingSystem.SettingTypes.GostopBGM)
            {
                UpdateBGM(type);
            }
            else if (type == SettingSystem.SettingTypes.GostopSound)
            {
                UpdateSound(type);
            }
        }
        else if (state == StageState.Casino)
        {
            if (type == SettingSystem.SettingTypes.CasinoBGM)
            {
                UpdateBGM(type);
            }
            else if (type == SettingSystem.SettingTypes.CasinoSound)
            {
                UpdateSound(type);
            }
        }
        else if (state == StageState.VIPPoker)
        {
            if (type == SettingSystem.SettingTypes.VIPPokerBGM)
            {
                UpdateBGM(type);
            }
            else if (type == SettingSystem.SettingTypes.VIPPokerSound)
            {
                UpdateSound(type);
            }
        }
    }

    public void UpdateBGM(SettingSystem.SettingTypes type)
    {
        string profile;
        // The string returned by GetProfile replaces the out value and is what gets parsed.
        // Convert.ToBoolean treats a null string as false and throws FormatException on text other
        // than true or false in any letter case.
        profile = SettingSystem.Instance.GetProfile(type, out profile);
        SoundObject.BGM.mute = !Convert.ToBoolean(profile);
    }

    public void UpdateSound(SettingSystem.SettingTypes type)
    {
        string profile;
        profile = SettingSystem.Instance.GetProfile(type, out profile);
        SoundObject.Effect.mute = !Convert.ToBoolean(profile);
    }
    
    public void UpdateBGM(bool onoff)
    {
        SoundObject.BGM.mute = !onoff;
    }

    public void UpdateSound(bool onoff)
    {
        SoundObject.Effect.mute = !onoff;
    }

    public AudioSource PlaySound(AudioClip clip, float delay = 0, bool loop = false, bool fadein = false, float volume = 1)    
    {
        // Fade-in also sets a 0.5 s fade-out, so a non-looping clip also fades over its last half
        // second. The returned source is the handle that StopSound accepts.
        SoundObject soundObject = SoundObject.CreateEffect(clip, volume, loop, delay, fadein ? 0.5f : 0f, fadein ? 0.5f : 0);
        if (soundObject == null)
        {
            return null;
        }
        return soundObject.AudioSource;
    }

    public AudioSource PlayBGM(AudioClip clip, float delay = 0, bool loop = false, bool fadein = false, float volume = 1)
    {
        SoundObject soundObject = SoundObject.CreateBGM(clip, volume, loop, delay, fadein ? 0.5f : 0f, fadein ? 0.5f : 0);
        if (soundObject == null)
        {
            return null;
        }
        return soundObject.AudioSource;
    }

    public void StopSound(AudioSource audio, bool fadeout = false)
    {
        // Passing -1 when not fading keeps the object's own fade-out time, so a sound played with
        // fade-in still fades for 0.5 s.
        SoundObject.StopEffect(audio, fadeout ? 0.5f : -1);
    }

    public void StopSoundByClip(AudioClip audio, bool fadeout)
    {
        SoundObject.StopEffectByClip(audio, fadeout ? 0.5f : -1);
    }

    public void StopBGM(AudioSource audio = null, bool fadeout = false)
    {
        SoundObject.StopBGM(audio, fadeout ? 0.5f : -1);
    }

    public void StopBGMByClip(AudioClip audio, bool fadeout)
    {
        SoundObject.StopBGMByClip(audio, fadeout ? 0.5f : -1);
    }
}
