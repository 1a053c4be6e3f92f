/*
 * Plays a chewing sound on every ninth frame of the eat pose's last animator, attaching the frame
 * listener in Awake and removing it in OnDestroy.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGiantEatAnimation : FairytaleRideGiantAnimation
    {
        protected override void Awake()
        {
            base.Awake();
            lastAnimation.OnFrameChange.AddListener(OnFrameChange);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            lastAnimation.OnFrameChange.RemoveListener(OnFrameChange);
        }

        private void OnFrameChange(StreetSVGAnimator animator, int index)
        {
            // Index plus one must be divisible by 9, so the sound plays on zero-based frames 8,
            // 17, 26 and so on.
            if ((index + 1) % 9 == 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Giant_Eat_Chew", transform);
            }
        }
    }
}
