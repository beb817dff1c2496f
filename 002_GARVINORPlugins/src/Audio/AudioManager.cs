/*
 * Plays background music and sound effects looked up by name. After each deserialization,
 * inspector-edited parallel key and value lists are turned into two name-to-clip dictionaries.
 * Every play request goes through PlayAudioClip, which swaps the clip on one of three AudioSources
 * and remembers the last name played. Music has its own remembered name, while both effect sources
 * share one.
 */
using System;
using System.Collections.Generic;
using GARVINOR.Plugins.Transform;
using UnityEngine;
using UnityEngine.Serialization;

namespace GARVINOR.Plugins.Audio
{
    /// <summary>
    /// Plays background music and sound effects by name.
    /// </summary>
    public class AudioManager : AdvancedMonoBehaviour, ISerializationCallbackReceiver
    {
        /// <summary>
        /// BGM names and clips.
        /// </summary>
        [Serializable]
        protected struct BGM
        {
            public string name;
            public AudioClip[] clips;
        }

        [SerializeField]
        private AudioSource bgmAudioSrc;
        [FormerlySerializedAs("sfxAudioSrc")]
        [SerializeField]
        private AudioSource unscaledSFXAudioSrc;
        [SerializeField]
        private AudioSource timeScaledSFXAudioSrc;

        /// <summary>
        /// Keys pair by index with bgmClipsByNameValues; HeavyDutyInspector draws the two lists as
        /// one dictionary.
        /// </summary>
        [HeavyDutyInspector.Dictionary("bgmClipsByNameValues")]
        [SerializeField]
        public List<string> bgmClipsByNameKeys;
        [HeavyDutyInspector.Dictionary("sfxClipsByNameValues")]
        [SerializeField]
        public List<string> sfxClipsByNameKeys;
        [HideInInspector]
        public List<AudioClip> sfxClipsByNameValues;
        [HideInInspector]
        public List<AudioClip> bgmClipsByNameValues;

        /// <summary>
        /// Name last started on bgmAudioSrc, compared in PlayAudioClip to avoid restarting the same
        /// track.
        /// </summary>
        private string currentBGMName;
        /// <summary>
        /// Shared by both effect sources, so a play on one source also changes the name checked for
        /// the other.
        /// </summary>
        private string currentSFXName;

        /// <summary>
        /// Runtime lookups start empty and are refilled from the lists in OnAfterDeserialize.
        /// </summary>
        private Dictionary<string, AudioClip> sfxClipsByName = new Dictionary<string, AudioClip>();
        private Dictionary<string, AudioClip> bgmClipsByName = new Dictionary<string, AudioClip>();

        /// <summary>
        /// Accesses the Audio Manager on any scene.
        /// </summary>
        public static AudioManager Instance { get; private set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AudioManager()
        {
            // Each constructed instance overwrites Instance; the last one built is the one callers
            // reach.
            Instance = this;
        }

        public void OnBeforeSerialize()
        {
            
        }

        public void OnAfterDeserialize()
        {
            // Unity calls this after loading serialized fields, so the key and value lists are
            // final here; each dictionary is passed by ref to InitDictionary for rebuilding.
            this.InitDictionary(bgmClipsByNameKeys, bgmClipsByNameValues, ref bgmClipsByName);
            this.InitDictionary(sfxClipsByNameKeys, sfxClipsByNameValues, ref sfxClipsByName);
        }

        /// <summary>
        /// Plays a background audio track.
        /// </summary>
        /// <param name="bgmName"></param>
        public void PlayBGM(string bgmName )
        {
            // Without a flag, music does not restart a track that is already playing.
            PlayBGM(bgmName, false);
        }

        /// <summary>
        /// Plays a background audio track and forces the track to restart even if that same track was already playing.
        /// </summary>
        /// <param name="bgmName"></param>
        public void PlayBGM(string bgmName, bool forceRestart)
        {
            PlayAudioClip(bgmName, forceRestart, bgmAudioSrc, ref currentBGMName, bgmClipsByName);
        }

        /// <summary>
        /// Plays a sound effect using the not time scaled audio source.
        /// </summary>
        /// <param name="sfxName"></param>
        public void PlaySFX(string sfxName)
        {
            // Effects default to forceRestart true, so repeated calls replay the clip from the
            // start.
            PlaySFX(sfxName, true);
        }

        /// <summary>
        /// Plays a sound effect using the not time scaled audio source.
        /// </summary>
        /// <param name="sfxName"></param>
        public void PlaySFX(string sfxName, bool forceRestart)
        {
            PlayAudioClip(sfxName, forceRestart, unscaledSFXAudioSrc, ref currentSFXName, sfxClipsByName);
        }

        /// <summary>
        /// Plays a sound effect using the time scaled audio source.
        /// </summary>
        /// <param name="sfxName"></param>
        public void PlayTimeScaledSFX(string sfxName)
        {
            PlayTimeScaledSFX(sfxName, true);
        }

        /// <summary>
        /// Plays a sound effect using the time scaled audio source.
        /// </summary>
        /// <param name="sfxName"></param>
        public void PlayTimeScaledSFX(string sfxName, bool forceRestart)
        {
            PlayAudioClip(sfxName, forceRestart, timeScaledSFXAudioSrc, ref currentSFXName, sfxClipsByName);
        }

        /// <summary>
        /// Plays an audio clip using the given audio source.
        /// </summary>
        /// <param name="audioClipName"></param>
        /// <param name="forceRestart"></param>
        /// <param name="audioSrc"></param>
        /// <param name="currentAudioClipName"></param>
        /// <param name="audioClips"></param>
        private void PlayAudioClip(string audioClipName, bool forceRestart, AudioSource audioSrc, ref string currentAudioClipName, Dictionary<string, AudioClip> audioClips)
        {
            // Returns early only when all three hold: no forced restart, the source still playing,
            // and the same name as last time. Example: calling PlayBGM("menu") twice while menu
            // plays skips the second call; once the track ends, isPlaying is false and it starts
            // again.
            if (!forceRestart && audioSrc.isPlaying && currentAudioClipName == audioClipName)
            {
                return;
            }

            // An unknown name throws KeyNotFoundException from the dictionary indexer before the
            // source or the remembered name changes.
            audioSrc.clip = audioClips[audioClipName];
            audioSrc.Play();
            // Written through the ref parameter, so it updates the caller's field for the chosen
            // source group.
            currentAudioClipName = audioClipName;
        }
    }
}
