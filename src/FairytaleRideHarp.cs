/*
 * Declares OnChange, a bool-carrying UnityEvent also used by the spell book. It also drives a harp
 * that switches between on and off. The first switch happens once after the scene initializes, so
 * the harp starts on. Each touch switches it again. Listeners hear the new state first. Then
 * music, child particle effects and play animations start, or the scene music returns and the
 * animations come to rest.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Pets 
{
    /// <summary>
    /// Carries the new on/off or open/closed state to listeners.
    /// </summary>
    public class OnChange : UnityEngine.Events.UnityEvent<bool> { }
    public class FairytaleRideHarp : SaveableObjectStatic
    {
        [SerializeField]
        private StreetSVGAnimator[] playAnimation;
        [SerializeField]
        private DPRaycastReceiver receiver;

        private EffectController[] musicParticles;

        private bool isOn = false;

        public OnChange OnHarpStateChange { get; private set; }

        public override void Initialize()
        {
            base.Initialize();
            // Removing before adding keeps a single subscription if Initialize runs again. The
            // same applies to OnSceneInitialized below.
            receiver.OnTouch -= HandleOnTouch;
            receiver.OnTouch += HandleOnTouch;
            // Particles are gathered again from the children on every Initialize.
            musicParticles = GetComponentsInChildren<EffectController>();
            if (Application.isPlaying)
            {
                // Made once, so a repeated Initialize keeps the listeners already added.
                if (OnHarpStateChange == null)
                {
                    OnHarpStateChange = new OnChange();
                }
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            // isOn starts false, so this first toggle turns the harp on.
            Toggle();
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            Toggle();
        }

        private void Toggle()
        {
            isOn = !isOn;
            // Listeners are told before the music and effects change.
            OnHarpStateChange.Invoke(isOn);
            if (isOn)
            {
                PetsMusicPlayer.Instance.PlayFairytaleHarpBackgroundSound();
                for (int i = 0; i < musicParticles.Length; i++)
                {
                    musicParticles[i].Play(0f);
                }
                DoStartPlayingAction();
            }
            else
            {
                PetsMusicPlayer.Instance.PlayLoadedSceneMusic();
                for (int i = 0; i < musicParticles.Length; i++)
                {
                    musicParticles[i].Stop();
                }
                DoStopPlayingAction();
            }
        }

        private void DoStartPlayingAction()
        {
            for (int i = 0; i < playAnimation.Length; ++i)
            {
                playAnimation[i].Restart();
            }
        }

        private void DoStopPlayingAction()
        {
            for (int i = 0; i < playAnimation.Length; ++i)
            {
                playAnimation[i].Stop();
                // Each animator is stopped and moved to its last frame, so the harp rests on its
                // final pose rather than where playback stopped.
                playAnimation[i].LastFrame();
            }
        }
    }
}
