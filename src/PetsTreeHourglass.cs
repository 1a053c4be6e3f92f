/*
 * Runs a two-stage hourglass. StartAnimation stores a callback and plays the turn animation; when
 * that completes, the sand animation plays, stretched to fill the remaining time, and then the
 * callback fires. Each stage enables only its own SVG renderer. It also subscribes to its
 * animator's completion for that run and removes the listener when it fires. A looping timer sound
 * covers the sand stage.
 */
using System;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class PetsTreeHourglass : MonoBehaviour
    {
        [SerializeField]
        private StreetSVGAnimator turnAnimator;

        [SerializeField]
        private StreetSVGAnimator sandAnimator;

        private Action AnimationFinishDelegate;

        private float sandDuration;

        /// <summary>
        /// -1 means no loop sound is playing, which stops a second loop from being started.
        /// </summary>
        private int soundId = -1;

        public void StartAnimation(float duration,Action callback)
        {
            AnimationFinishDelegate = callback;
            // Sand time is the total minus the turn length, with a floor of 1 s. Duration 10 with
            // a 2 s turn gives 8, while duration 2 gives 1.
            sandDuration = Mathf.Clamp(duration - turnAnimator.Duration,1,float.MaxValue);

            PlayTurnAnimation();
        }

        /// <summary>
        /// True during either stage.
        /// </summary>
        public bool IsAnimating()
        {
            return sandAnimator.isPlaying || turnAnimator.isPlaying;
        }

        private void PlayTurnAnimation()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Hourglass_Rotate", this.transform);
            sandAnimator.GetComponent<SVGImporter.SVGRenderer>().enabled = false;
            turnAnimator.GetComponent<SVGImporter.SVGRenderer>().enabled = true;
            turnAnimator.Restart();
            // Added after Restart and removed in the handler, so one start gets one sand stage.
            turnAnimator.OnComplete.AddListener(OnTurnAnimationFinish);
        }

        private void OnTurnAnimationFinish(StreetSVGAnimator animator)
        {
            turnAnimator.OnComplete.RemoveListener(OnTurnAnimationFinish);
            PlaySandAnimation(sandDuration);
        }

        private void PlaySandAnimation(float duration)
        {
            if(soundId == -1)
            {
                soundId = LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Tree_Timer_Loop", this.transform);
            }

            sandAnimator.GetComponent<SVGImporter.SVGRenderer>().enabled = true;
            turnAnimator.GetComponent<SVGImporter.SVGRenderer>().enabled = false;
            // The frame rate is picked so that all frames span the duration, for example 40 frames
            // over 8 s gives 5 fps. The clamp keeps the duration at 1 or more.
            sandAnimator.FramePerSecond = sandAnimator.Frames.Length / duration;
            sandAnimator.Restart();
            sandAnimator.OnComplete.AddListener(OnSandAnimationFinish);
        }

        private void OnSandAnimationFinish(StreetSVGAnimator animator)
        {
            if(soundId != -1)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
                soundId = -1;
            }
            
            LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Tree_Timer_End", this.transform);

            animator.OnComplete.RemoveListener(OnSandAnimationFinish);
            if (AnimationFinishDelegate != null)
            {
                Action finishDelegate = AnimationFinishDelegate;
                // Cleared before invoking so a later completion without a new start calls nothing,
                // and a callback that starts the next turn keeps its own.
                AnimationFinishDelegate = null;
                finishDelegate();
            }
        }

    }
}
