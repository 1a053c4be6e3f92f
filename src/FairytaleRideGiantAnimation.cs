/*
 * Groups the SVG frame animators that make up one giant pose. Enabling the pose shows the first
 * renderer; disabling it stops and hides every animator in the group. PlayAnimation restarts the
 * first animator and hooks the caller's completion callback onto the last animator, or onto the
 * first one when there is no last. The empty virtual Awake and OnDestroy give subclasses a place
 * to attach per-frame sounds.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGiantAnimation : MonoBehaviour
    {
        [SerializeField]
        protected Core.StreetSVGAnimator firstAnimation;

        [SerializeField]
        protected Core.StreetSVGAnimator lastAnimation;

        [SerializeField]
        private Core.StreetSVGAnimator[] animations;
        
        #region Monobehaviour

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        #endregion

        #region Public

        /// <summary>
        /// Enabling turns on only the first renderer; the last animator and the animations array
        /// are left as they are.
        /// </summary>
        public void SetAnimationActiveState(bool active)
        {
            if (active)
            {
                firstAnimation.SvgRender.enabled = true;
            }
            else
            {
                StopAnimation(firstAnimation);
                StopAnimation(lastAnimation);
                foreach (Core.StreetSVGAnimator animation in animations)
                {
                    StopAnimation(animation);
                }
            }
        }

        /// <summary>
        /// Each call adds the listener again and nothing here removes it, so a callback must remove
        /// itself, or be passed to RemoveListener, or it fires once for every earlier play. A null
        /// callback only restarts the pose.
        /// </summary>
        public void PlayAnimation(UnityAction<Core.StreetSVGAnimator> callback)
        {
            firstAnimation.Restart();
            if (callback == null)
            {
                return;
            }
            if (lastAnimation != null)
            {
                lastAnimation.OnComplete.AddListener(callback);
            }
            else
            {
                firstAnimation.OnComplete.AddListener(callback);
            }
        }

        public void RemoveListener(UnityAction<Core.StreetSVGAnimator> callback)
        {
            if (callback == null)
            {
                return;
            }
            if (lastAnimation != null)
            {
                lastAnimation.OnComplete.RemoveListener(callback);
            }
            else
            {
                firstAnimation.OnComplete.RemoveListener(callback);
            }
        }

        /// <summary>
        /// Each animator is null-checked, so optional slots may be left empty.
        /// </summary>
        public void ChangeGreyState(bool isGrey)
        {
            if (firstAnimation != null)
            {
                firstAnimation.SvgRender.IsGrey = isGrey;
            }
            if (lastAnimation != null)
            {
                lastAnimation.SvgRender.IsGrey = isGrey;
            }
            foreach (Core.StreetSVGAnimator animation in animations)
            {
                if (animation != null)
                {
                    animation.SvgRender.IsGrey = isGrey;
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Null slots are skipped; stopping also hides the renderer so the pose leaves no visible
        /// frame behind.
        /// </summary>
        private void StopAnimation(Core.StreetSVGAnimator SVGAnimator)
        {
            if (SVGAnimator == null)
            {
                return;
            }
            SVGAnimator.Stop();
            SVGAnimator.SvgRender.enabled = false;
        }

        #endregion
    }
}
