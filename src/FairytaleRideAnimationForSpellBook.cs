/*
 * Plays this object's Unity Animation and SVG animation while the linked spell book reports it is
 * open, and stops them when it closes. It does this by listening to the book's state-change event
 * from Initialize onward.
 */
using UnityEngine;
using UnityEngine.Events;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideAnimationForSpellBook : SaveableObjectStatic
    {
        [SerializeField]
        private FairytaleRideSpellBook spellBook;
        [SerializeField]
        private Animation unityAnimation;
        [SerializeField]
        private StreetSVGAnimator SVGAnimation;


        public override void Initialize()
        {
            base.Initialize();

            // The listener is added only in play mode, so in edit mode the animations don't react
            // to the book.
            if (Application.isPlaying)
            {
                spellBook.OnBookStateChange.AddListener(OnBookStateChange);
            }
        }

        void OnDestroy()
        {
            spellBook.OnBookStateChange.RemoveListener(OnBookStateChange);
        }

        void OnBookStateChange(bool isOpened)
        {
            if (isOpened)
            {
                PlayAnimation();
            }
            else
            {
                StopAnimation();
            }
        }

        void PlayAnimation()
        {
            // Either animation may be left unassigned, and each one is driven only when it is set.
            if (unityAnimation)
            {
                unityAnimation.Play();
            }

            if (SVGAnimation)
            {
                SVGAnimation.Restart();
            }
        }

        void StopAnimation()
        {
            if (unityAnimation)
            {
                // Sampling the clip at time 0 before stopping puts the object back in its
                // first-frame pose; Stop alone leaves it wherever the clip was interrupted.
                unityAnimation.clip.SampleAnimation(gameObject, 0);
                unityAnimation.Stop();
            }

            if (SVGAnimation)
            {
                SVGAnimation.Stop();
            }
        }
    }
     
}
