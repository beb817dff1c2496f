/*
 * Sets the pitch of the AudioSource on the same object every frame. With followTimeScale on, the
 * base pitch eases toward Time.timeScale clamped to minPitch..maxPitch; with it off, the base is
 * fixed at 1. When randomizePitch is on, a random multiplier is applied on top of the base.
 */
using HeavyDutyInspector;
using UnityEngine;

namespace GARVINOR.Plugins.Audio
{
    /// <summary>
    /// Controls audio source playing and pitch.
    /// </summary>
    public class AudioSourceController : MonoBehaviour
    {
        [HideConditional("followTimeScale", true)]
        [SerializeField]
        private float minPitch;

        private AudioSource audioSrc;
        [SerializeField]
        private bool followTimeScale = true;
        [SerializeField]
        [HideConditional("followTimeScale", true)]
        private float timeScaleLerpSpeed = 3f;
        [SerializeField]
        [HideConditional("followTimeScale", true)]
        private float maxPitch = 1.5f;
        [SerializeField]
        private bool randomizePitch = true;
        [SerializeField]
        [HideConditional("randomizePitch", true)]
        private float pitchMinMultiplier = 0.9f;
        [HideConditional("randomizePitch", true)]
        [SerializeField]
        private float pitchMaxMultiplier = 1.1f;

        /// <summary>
        /// Starts at 1 and changes only when PlaySFX draws a new value.
        /// </summary>
        private float pitchMultiplier = 1f;
        private float unalteredPitch = 1f;

        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        private void Awake()
        {
            audioSrc = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Plays the sound effect.
        /// </summary>
        private void PlaySFX()
        {
            if (audioSrc != null && audioSrc.enabled)
            {
                if (randomizePitch)
                {
                    // Random.Range for floats includes both ends, so the multiplier lies within
                    // pitchMinMultiplier..pitchMaxMultiplier.
                    pitchMultiplier = Random.Range(pitchMinMultiplier, pitchMaxMultiplier);
                }
                audioSrc.Play();
            }
        }

        /// <summary>
        /// Update is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            if (audioSrc == null)
            {
                return;
            }
            if (followTimeScale)
            {
                float target = Mathf.Clamp(Time.timeScale, minPitch, maxPitch);
                // Unscaled time keeps the easing going while the game is paused, and Lerp clamps t
                // at 1. Example: timeScale 0.5, minPitch 0, maxPitch 1.5, speed 3 and a 16 ms
                // frame give target 0.5 and t 0.048, so the pitch moves from 1 to 0.976.
                unalteredPitch = Mathf.Lerp(unalteredPitch, target, timeScaleLerpSpeed * Time.unscaledDeltaTime);
            }
            else
            {
                unalteredPitch = 1f;
            }
            // Pitch is rebuilt from unalteredPitch each frame, so the multiplier never compounds.
            audioSrc.pitch = unalteredPitch;
            if (randomizePitch)
            {
                audioSrc.pitch *= pitchMultiplier;
            }
        }
    }
}
