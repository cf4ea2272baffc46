/*
 * Plays background music and sound effects for the G8 game through one scene-wide Audio component,
 * reachable as Audio.inst once its Awake has run. Music plays on the AudioSource of
 * Fantasy.instance and fades up after each clip change. Each effect gets its own child GameObject
 * and AudioSource routed to the mixer's "Sound" group, and is destroyed after the clip length
 * unless it loops. Mute and the fade methods ramp the global AudioListener volume, and fading out
 * ends by pausing the listener.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

namespace G8
{
    [System.Serializable]
    public class BackgroundMusic
    {
        public AudioClip Intro;
        public AudioClip Lobby;
        public AudioClip MainGame;
        public AudioClip BonusGame;
        public AudioClip JP;
        public AudioClip MegaWin;
        public AudioClip BigWin;
        [Range(0, 1)]
        public float BGMax = 0.65f;
    }
    [System.Serializable]
    public class clips
    {
        public ClipSet Btn_Play;
        public ClipSet Btn_Other;
        public ClipSet Btn_Bet;
        public ClipSet EnterBonus;
        public ClipSet Line;
        public ClipSet LineBomb;
        public ClipSet PatchSymbol;
        public ClipSet SymbolInPlace;
        public ClipSet ConsumeBonusTimes;
    }
    [System.Serializable]
    public class ClipSet
    {
        public AudioClip _clip;
        [Range(0, 1)]
        public float Volume = 0.6f;
        [Range(0, 1)]
        public float Pitch = 1f;
        public bool Mute;
        public bool PlayOnAwake;
        public bool Loop;
        [Range(0, 1)]
        public int Priority;
    }
    public class Audio : MonoBehaviour
    {
        /// <summary>
        /// Mixer group for effects, taken from the first group matching "Sound".
        /// </summary>
        AudioMixerGroup SoundEffectOutput;
        public BackgroundMusic BGM;
        public clips _clips;
        private static Audio _inst;
        public static Audio inst
        {
            get { return _inst; }
        }
        public delegate void AddSound(ClipSet _cloneSound, string _soundName = null);
        public AddSound _AddSound;
        Transform AudioWrap;
        AudioSource Background;
        /// <summary>
        /// Starts as NONE, the enum default, so a first playBGM(NONE) does nothing.
        /// </summary>
        BGM_Type _currentTypeBGM;
        public enum BGM_Type
        {
            NONE,
            JP,
            MegaWin,
            BigWin,
            BonusGame,
            MainGame,
            Lobby,
            Intro
        }

        public enum Sound_Type
        {
            NONE,
            LineBomb,
            SymbolInPlace,
            PatchSymbol,
            EnterBonus,
            Btn_Add,
            Btn_Click,
            Btn_Play,
            ConsumeBonusTimes,
        }

        Dictionary<Sound_Type, ClipSet> _dictTypeSound;
        private void Awake()
        {
            // A later Awake on another instance replaces this reference.
            _inst = this;
            AudioSet();
        }
        void AudioSet()
        {
            AudioWrap = transform;
            Background = Fantasy.instance.GetComponent<AudioSource>();
            // Indexing [0] throws when no mixer group matches "Sound".
            SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
            // Every Sound_Type except NONE is mapped, so playSound(NONE) throws
            // KeyNotFoundException.
            _dictTypeSound = new Dictionary<Sound_Type, ClipSet>();
            _dictTypeSound[Sound_Type.LineBomb] = _clips.LineBomb;
            _dictTypeSound[Sound_Type.SymbolInPlace] = _clips.SymbolInPlace;
            _dictTypeSound[Sound_Type.PatchSymbol] = _clips.PatchSymbol;
            _dictTypeSound[Sound_Type.EnterBonus] = _clips.EnterBonus;
            _dictTypeSound[Sound_Type.Btn_Add] = _clips.Btn_Bet;
            _dictTypeSound[Sound_Type.Btn_Click] = _clips.Btn_Other;
            _dictTypeSound[Sound_Type.Btn_Play] = _clips.Btn_Play;
            _dictTypeSound[Sound_Type.ConsumeBonusTimes] = _clips.ConsumeBonusTimes;
        }
        /// <summary>
        /// On true means sound on: it unpauses the listener and then fades in. On false it fades
        /// out, and that fade ends by pausing the listener.
        /// </summary>
        public void Mute(bool On)
        {
            if (On)
            {
                AudioListener.pause = !On;
                AudioFadeIn();
            }
            else
            {
                AudioFadeOut();
            }
        }
        public void AudioFadeIn()
        {
            // Stopping by name only affects coroutines started by name, which is how both fades
            // are started, so the two never run together.
            StopCoroutine("Coroutine_AudioFadeIn");
            StopCoroutine("Coroutine_AudioFadeOut");
            StartCoroutine("Coroutine_AudioFadeIn");
        }
        IEnumerator Coroutine_AudioFadeIn()
        {
            // Volume goes 0.2, 0.4 and so on in 0.2 s steps, about one second to full, with no
            // final assignment after the loop.
            for (float i = 0.2f; i <= 1f; i += 0.2f)
            {
                AudioListener.volume = i;
                yield return new WaitForSeconds(0.2f);
            }
        }

        public void AudioFadeOut()
        {
            StopCoroutine("Coroutine_AudioFadeIn");
            StopCoroutine("Coroutine_AudioFadeOut");
            StartCoroutine("Coroutine_AudioFadeOut");
        }
        IEnumerator Coroutine_AudioFadeOut()
        {
            // Steps down from the current volume: starting at 1 it sets 1, 0.8, 0.6, 0.4 and 0.2,
            // then forces 0 and pauses the listener.
            for (float i = AudioListener.volume; i > 0.0f; i -= .2f)
            {
                AudioListener.volume = i;
                yield return new WaitForSeconds(0.2f);
            }
            AudioListener.volume = 0f;
            AudioListener.pause = true;
        }

        /// <summary>
        /// DoSound never removes looping effects, so they last until removed here by name; every
        /// child with the name is destroyed.
        /// </summary>
        public void StopAudio(string objName)
        {
            foreach (Transform item in AudioWrap)
            {
                if (item.name == objName)
                {
                    Destroy(item.gameObject);
                }
            }
        }

        bool HasAudio(string objName)
        {
            foreach (Transform item in AudioWrap)
            {
                if (item.name == objName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A missing ClipSet or clip plays nothing. The child takes the given name, or the clip's
        /// name when that is null, and StopAudio matches on this name.
        /// </summary>
        void DoSound(ClipSet _clone, string _cloneName)
        {
            if (_clone == null || _clone._clip == null)
            {
                return;
            }
            GameObject _arraw = new GameObject();
            AudioSource _audioSource = _arraw.AddComponent<AudioSource>();
            _arraw.transform.SetParent(AudioWrap, false);
            _arraw.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
            // A GameObject converts to true while it exists, so this activates it.
            _arraw.SetActive(_arraw);
            _audioSource.outputAudioMixerGroup = SoundEffectOutput;
            _audioSource.clip = _clone._clip;
            _audioSource.mute = _clone.Mute;
            _audioSource.playOnAwake = _clone.PlayOnAwake;
            _audioSource.loop = _clone.Loop;
            _audioSource.priority = _clone.Priority;
            _audioSource.volume = _clone.Volume;
            _audioSource.pitch = _clone.Pitch;
            _audioSource.Play();
            // Non-looping effects are removed after the clip length in seconds.
            if (!_clone.Loop && _arraw != null)
            {
                _Clear = DoClear;
                _Clear(_arraw, _audioSource.clip.length);
            }
        }
        public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);
        public ClearInvoke _Clear;
        public void DoClear(GameObject _clone, float WaitTime)
        {
            StartCoroutine(CloneClear(_clone, WaitTime));
        }
        IEnumerator CloneClear(GameObject _clone, float WaitTime)
        {
            // Each step rechecks because StopAudio may destroy the object during the wait, and
            // Unity's null check treats destroyed objects as null.
            if (_clone != null)
            { yield return new WaitForSeconds(WaitTime); }
            if (_clone != null)
            { _clone.SetActive(false); }
            if (_clone != null)
            { Destroy(_clone); }
        }

        /// <summary>
        /// Returns quietly only when there is no clip table; an unmapped type still throws.
        /// </summary>
        public void playSound(Sound_Type type)
        {
            if (_clips == null)
            {
                return;
            }
            _AddSound = DoSound;
            _AddSound(_dictTypeSound[type]);
        }

        /// <summary>
        /// The default of false resumes the music.
        /// </summary>
        public void pauseBGM(bool isPause = false)
        {
            if (isPause)
            {
                Background.Pause();
            }
            else
            {
                Background.UnPause();
            }
        }

        public void playBGM(BGM_Type type)
        {
            // The type is recorded before the BGM check, so a repeat call returns early even when
            // nothing was played.
            if (_currentTypeBGM == type)
            {
                return;
            }
            _currentTypeBGM = type;
            if (BGM == null)
            {
                return;
            }
            switch (_currentTypeBGM)
            {
                case BGM_Type.Intro:
                    DoBGM(BGM.Intro);
                    break;
                case BGM_Type.Lobby:
                    DoBGM(BGM.Lobby);
                    break;
                case BGM_Type.MainGame:
                    DoBGM(BGM.MainGame);
                    break;
                case BGM_Type.BonusGame:
                    DoBGM(BGM.BonusGame);
                    break;
                case BGM_Type.JP:
                    DoBGM(BGM.JP);
                    break;
                case BGM_Type.MegaWin:
                    DoBGM(BGM.MegaWin);
                    break;
                case BGM_Type.BigWin:
                    DoBGM(BGM.BigWin);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The same clip keeps playing untouched. A new clip restarts at volume 0.2 with a fresh
        /// fade-up that cancels any fade already running.
        /// </summary>
        private void DoBGM(AudioClip _AudioClip)
        {
            if (Background.clip == _AudioClip)
            {
                return;
            }
            Background.clip = _AudioClip;
            Background.Pause();
            Background.volume = 0f;
            Background.Play();
            Background.volume = 0.2f;
            StopCoroutine("BGM_Coroutine");
            StartCoroutine("BGM_Coroutine");
        }

        IEnumerator BGM_Coroutine()
        {
            float BGMax = BGM.BGMax;
            if (Background.clip == BGM.BonusGame)
            {
                BGMax = 1;
                Background.volume = BGMax;
            }
            float i = Background.volume;
            // Adds 0.01 roughly every 0.01 s, at most once per frame, so going from 0.2 to 0.65
            // takes about 45 steps.
            while (i <= BGMax)
            {
                i += .01f;
                Background.volume = i;
                yield return new WaitForSeconds(0.01f);
            }
            // Snaps to the exact target because the loop overshoots by up to one step.
            Background.volume = BGMax;
        }
    }
}
