/*
 * Adds snoring to the idle pose: a listener on the first animator's frame changes plays a
 * breath-in or breath-out sound when playback reaches either of two frame indexes set in the
 * inspector.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGiantIdleAnimation : FairytaleRideGiantAnimation
    {
        /// <summary>
        /// Set in the inspector; if both indexes are equal, only the breath-in sound plays, because
        /// the check is an else-if.
        /// </summary>
        [SerializeField]
        private int snoreInFrameIndex;
        [SerializeField]
        private int snoreOutFrameIndex;

        protected override void Awake()
        {
            base.Awake();
            firstAnimation.OnFrameChange.AddListener(OnFrameChange);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            firstAnimation.OnFrameChange.RemoveListener(OnFrameChange);
        }

        private void OnFrameChange(StreetSVGAnimator animator, int index)
        {
            if (index == snoreInFrameIndex)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Giant_Snore_in", transform);
            }
            else if (index == snoreOutFrameIndex)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Giant_Snore_out", transform);
            }
        }
    }
}
