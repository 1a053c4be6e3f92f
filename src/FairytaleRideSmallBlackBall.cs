/*
 * Plays a move-out clip when the ball is touched. Five seconds later it plays the same clip
 * backwards from its end, so the ball comes back.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideSmallBlackBall : SaveableObjectStatic
    {
        [SerializeField]
        private DPRaycastReceiver touch;
        [SerializeField]
        private Animation moveAnimation;
        private bool isPlaying;
        private string animationName = "SmallBlackBallMoveOut";

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                touch.OnTouch += OnTouch;
            }
        }

        private void OnDestroy()
        {
            touch.OnTouch -= OnTouch;
        }

        private void OnTouch(DPRaycastHit hit)
        {
            if (isPlaying)
            {
                return;
            }

            // Touches are ignored for the five seconds until the return starts. isPlaying is
            // cleared as the reverse begins, so a touch during the return restarts the move-out
            // from the start.
            isPlaying = true;

            moveAnimation[animationName].time = 0;
            moveAnimation[animationName].speed = 1;
            moveAnimation.Play(animationName);
            InvokeHelper.Invoke(PlayAppearAnimation, 5);
        }

        private void PlayAppearAnimation()
        {
            isPlaying = false;

            moveAnimation[animationName].time = moveAnimation[animationName].length;
            moveAnimation[animationName].speed = -1;
            moveAnimation.Play(animationName);
        }
    }
}
