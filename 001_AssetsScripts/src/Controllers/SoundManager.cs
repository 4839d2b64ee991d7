/*
 * Keeps track of the current music, the last effect and the set of looping effects, with each clip
 * volume multiplied by a common volume. The common volumes are read from the settings preset in
 * Init, which must run first. Every request goes through the AfterDelay coroutine, so it takes
 * effect after its delay, or at once when the delay is zero or less. A looped effect stays in
 * LoopingFx until StopGameFx removes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Plays music and effects by clip name. Looped effects sound until stopped; a one-shot
    /// effect is over once started. Clip volumes are scaled by the common music and effect
    /// volumes of the settings.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }

        public string CurrentMusic { get; private set; }
        public float MusicVolume { get; private set; }
        public string LastFx { get; private set; }
        public float LastFxVolume { get; private set; }
        public HashSet<string> LoopingFx { get; private set; }

        private float _musicClipVolume;
        private float _commonMusicVolume;
        private float _commonFxVolume;

        public void Init(GameManager gameManager)
        {
            // The static Instance is null until Init runs and then points to the most recently
            // initialized manager.
            Instance = this;
            LoopingFx = new HashSet<string>();
            _commonMusicVolume = gameManager.DataManager.SettingsManager.CurrentPreset.MusicVolume;
            _commonFxVolume = gameManager.DataManager.SettingsManager.CurrentPreset.SoundVolume;
        }

        public void PlayMusic(string clipName, float delay, float volume, bool loop)
        {
            StartCoroutine(AfterDelay(delay, () =>
            {
                CurrentMusic = clipName;
                // The clip volume is kept so that a later common-volume change can be applied
                // again: a clip at 0.5 with a common volume of 0.8 gives 0.4.
                _musicClipVolume = volume;
                MusicVolume = volume * _commonMusicVolume;
            }));
        }

        /// <summary>
        /// A looped effect already sounding is not started again.
        /// </summary>
        public void PlayGameFx(string soundName, float delay = 0f, float volume = 1f, bool loop = false)
        {
            // The check happens at call time, not after the delay, so two delayed calls for the
            // same looped name can both get through.
            if (!LoopingFx.Contains(soundName))
            {
                PlayGameFxForced(soundName, delay, volume, loop);
            }
        }

        public void PlayGameFxForced(string soundName, float delay = 0f, float volume = 1f, bool loop = false)
        {
            StartCoroutine(AfterDelay(delay, () =>
            {
                LastFx = soundName;
                LastFxVolume = volume * _commonFxVolume;
                if (loop)
                {
                    // Only looped effects are remembered; a one-shot effect leaves no entry.
                    LoopingFx.Add(soundName);
                }
            }));
        }

        public void StopGameFx(string soundName, float delay)
        {
            // Removing a name that is not in the set does nothing.
            StartCoroutine(AfterDelay(delay, () => LoopingFx.Remove(soundName)));
        }

        public void SetCommonMusicVolume(float volume)
        {
            _commonMusicVolume = volume;
            MusicVolume = _musicClipVolume * volume;
        }

        public void SetCommonFxVolume(float volume)
        {
            // Only effects started after this call use the new volume; LastFxVolume is not
            // recomputed.
            _commonFxVolume = volume;
        }

        private IEnumerator AfterDelay(float delay, Action action)
        {
            // With no delay the coroutine runs the action right away inside StartCoroutine, before
            // the calling method goes on.
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            action();
        }
    }
}
