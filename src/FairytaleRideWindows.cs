/*
 * Runs tappable windows that open by playing a named Animation clip forward and close by playing
 * it backward. A tap is ignored while the clip is playing. Opening schedules the star transforms
 * to start pulsing once the clip's length has passed. Closing stops the stars at once. Initialize
 * and OnDestroy both leave the stars hidden at zero scale.
 */
using System;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using DPCommon;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideWindows : SaveableObjectStatic
    {
        [SerializeField] private Animation windowsAnimation;
        [SerializeField] private DPTapChecker tapChecker;
        [SerializeField] private Transform[] startList;
        
        private bool isOpen;
        private float animationTime;
        private string animationName = "KaleidoscopeWindowsEffect";
        
        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                tapChecker.OnTap += OnTap;
                // The cached clip length serves as the delay before the stars start and as the
                // start time for reverse playback.
                animationTime = windowsAnimation[animationName].length;
            }
            StarBlink(false);
        }

        private void OnDestroy()
        {
            tapChecker.OnTap -= OnTap;
            
            StarBlink(false);
        }

        void OnTap(TapInfo tapInfo)
        {
            if (windowsAnimation.isPlaying)
            {
                return;
            }

            // The state flips only after the playing check, so it cannot get out of step with the
            // animation.
            isOpen = !isOpen;
            if (isOpen)
            {
                windowsAnimation[animationName].time = 0;
                windowsAnimation[animationName].speed = 1;
                windowsAnimation.Play(animationName);
                InvokeHelper.Invoke(()=>
                {
                    StarBlink(true);
                }, animationTime);
            }
            else
            {
                StarBlink(false);
                // Reverse playback starts the clip at its end with speed -1, so it runs back to
                // the closed pose.
                windowsAnimation[animationName].time = animationTime;
                windowsAnimation[animationName].speed = -1;
                windowsAnimation.Play(animationName); 
            }
        }

        void StarBlink(bool active)
        {
            for (int i = 0; i < startList.Length; i++)
            {
                if (active)
                {
                    // Each star starts at full scale and yo-yos to zero forever, with a random
                    // 1.5–2.5 s duration and up to 0.5 s delay, so the stars pulse out of step.
                    startList[i].localScale = Vector3.one;
                    startList[i].DOScale(Vector3.zero, UnityEngine.Random.Range(1.5f, 2.5f)).SetLoops(-1, LoopType.Yoyo).SetDelay(UnityEngine.Random.Range(0, 0.5f));                            
                }
                else
                {
                    // DOKill(false) stops the tween without completing it, then the star is hidden
                    // at zero scale.
                    startList[i].DOKill(false);
                    startList[i].localScale = Vector3.zero;
                }
            }
        }
    }
}
