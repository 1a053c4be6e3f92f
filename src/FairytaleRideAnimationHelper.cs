/*
 * Cross-fades two sets of SVG renderers to show a mirror appearing and, later, disappearing.
 * PlayAnimation activates the root, restarts the frame animators and starts a fade-in, which
 * Update advances each frame through ChangeSVGState until it reports completion. Four seconds
 * later a scheduled call runs Disappear, which starts the reverse fade, and then the caller's
 * callback. All three public methods pass the single stored handle playAnimationInvoke to
 * InvokeHelper.CancelInvoke, so a later call replaces or drops the earlier pending one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using System;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideAnimationHelper : MonoBehaviour
    {
        [SerializeField]
        private StreetSVGAnimator[]    SVGAnimation;

        [SerializeField]
        private GameObject             animationRoot;

        [SerializeField]
        private SVGImporter.SVGRenderer[] appearSVG;

        [SerializeField]
        private SVGImporter.SVGRenderer[] disappearSVG;

        private bool                   isFinish;

        private bool                   isAppear;

        /// <summary>
        /// Fade progress from 0 to 1, shared by both directions; Disappear resets it to 0 so the
        /// reverse fade starts over from full visibility.
        /// </summary>
        private float                  addAlpha;

        private IEnumerator             playAnimationInvoke;

        private Color normalColor = Color.white;

        private Color disappearColor = new Color(1f, 1f, 1f, 0f);


        public void PlayAnimation(Action callback)
        {
            isFinish                    = false;
            isAppear                    = true;
            addAlpha                    = 0f;
            animationRoot.SetActive(true);
            for (int i = 0; i < SVGAnimation.Length; i++)
            {
                SVGAnimation[i].Restart();
            }
            // Dropping the earlier handle before scheduling keeps a replay within four seconds
            // from also firing the earlier Disappear and callback.
            InvokeHelper.CancelInvoke(playAnimationInvoke);
            playAnimationInvoke = InvokeHelper.Invoke(() =>
            {
                Disappear();
                if (callback != null)
                {
                    callback();
                }
            }, 4f);

            LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Mirror_Appear", transform);
        }

        public void HideAnimation()
        {
            for (int i = 0; i < SVGAnimation.Length; i++)
            {
                SVGAnimation[i].Stop();
            }
            animationRoot.SetActive(false);
            InvokeHelper.CancelInvoke(playAnimationInvoke);
            
        }

        public void Disappear()
        {
            InvokeHelper.CancelInvoke(playAnimationInvoke);
            isFinish                        = false;
            isAppear                        = false;
            addAlpha                        = 0f;
            LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Mirror_Disappear", transform);
        }

        private void Update()
        {
            if (isFinish == false)
            {
                // Four units per second makes a full fade last about 0.25 s; at 60 fps each frame
                // adds about 0.067, so it takes roughly 15 frames.
                addAlpha                  += Time.deltaTime * 4f;
                isFinish                   = ChangeSVGState(isAppear, addAlpha);
            }
        }

        private bool ChangeSVGState(bool bAppear, float alpha)
        {
            // While appearing, appearSVG gets alpha and disappearSVG gets 1 - alpha; while
            // disappearing the two are swapped. For example, alpha 0.25 on appear gives 0.25 and
            // 0.75.
            normalColor.a                  = bAppear ? alpha : 1f - alpha;
            disappearColor.a               = bAppear ? 1f - alpha : alpha;

            foreach(SVGImporter.SVGRenderer render in appearSVG)
            {
                render.color               = normalColor;
            }

            foreach(SVGImporter.SVGRenderer render in disappearSVG)
            {
                render.color               = disappearColor;
            }
            // Completion is reported at alpha 1 or above, which sets isFinish and stops Update
            // from calling this again until the next play or Disappear.
            return alpha >= 1f;
        }
    }
}
