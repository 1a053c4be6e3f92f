/*
 * Lets the player drag a rope downward, which toggles the linked rotating door, and plays legacy
 * Animation clips for idle, tap and pull. A touch stops the clips and records the start height and
 * finger, and downward drags then move the rope handle. On release the rope plays a quick-tap
 * clip, snaps back and plays the pull clip, or returns to idle. While a tap or pull clip plays,
 * new touches and drags are ignored until a scheduled return to idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideRope : SaveableObjectStatic
    {
        [SerializeField]
        private Animation ropeAnimation;
        [SerializeField]
        private string ropeIdleName;
        [SerializeField]
        private string ropePullName;
        [SerializeField]
        private string ropeTapName;
        [SerializeField]
        private DPRaycastReceiver ropeTouch;
        [SerializeField]
        private FairytaleRideRotateDoor rotateDoor;

        private Transform moveTarget;
        private float originalY;
        private float touchOriginalY;
        private float tapTime;
        private int fingerId;
        /// <summary>
        /// Set on the first downward drag of a gesture so the door is toggled only once per pull.
        /// </summary>
        private bool bPull = false;
        private IEnumerator playAnimationInvoke;
        /// <summary>
        /// True while a tap or pull clip plays. It blocks new touches and drags until the clip's
        /// length has passed.
        /// </summary>
        private bool isPlayingAnimation;
        private RopeStateEnum ropeState;

        public override void Initialize()
        {
            base.Initialize();

            moveTarget = ropeTouch.transform;
            originalY = 16.9f;
            ropeState = RopeStateEnum.Idle;

            if (Application.isPlaying)
            {
                ropeTouch.OnTouch += RopeTouch_OnTouch;
                ropeTouch.OnTouchAndRelease += RopeTouch_OnTouchAndRelease;
                ropeTouch.OnTouching += RopeTouch_OnTouching;

                DPInput.Instance.OnTouchUp += DPInput_OnTouchUp;

                PlayAnimation(ropeIdleName);
            }
        }

        private void OnDestroy()
        {
            ropeTouch.OnTouch -= RopeTouch_OnTouch;
            ropeTouch.OnTouchAndRelease -= RopeTouch_OnTouchAndRelease;
            ropeTouch.OnTouching -= RopeTouch_OnTouching;
            DPInput.Instance.OnTouchUp -= DPInput_OnTouchUp;
        }

        /// <summary>
        /// Catches a release anywhere on screen by the finger that grabbed the rope, so letting go
        /// off the rope still ends the gesture. The hit passed on is empty because the release
        /// handler does not read it.
        /// </summary>
        private void DPInput_OnTouchUp(DPTouch touch)
        {
            if (touch.fingerId == fingerId)
            {
                RopeTouch_OnTouchAndRelease(new DPRaycastHit());
            }
        }

        private void RopeTouch_OnTouch(DPRaycastHit touch)
        {
            if (isPlayingAnimation)
            {
                return;
            }

            ropeState = RopeStateEnum.Tap;
            tapTime = Time.time;

            ropeAnimation.Stop();
            moveTarget.DOKill();
            touchOriginalY = touch.worldPosition.y;
            fingerId = touch.touch.fingerId;
            bPull = false;

            LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_Slingshot_Tension", transform);
        }

        private void RopeTouch_OnTouching(DPRaycastHit touch)
        {
            if (isPlayingAnimation)
            {
                return;
            }

            // Only drags below the starting touch move the rope. The rope's local Y is offset by
            // the drag and clamped to at most twelve units below rest. For example, starting at
            // y=5 and dragging to y=0 gives 16.9-5=11.9, while dragging to y=-20 gives -8.1, which
            // is clamped to 4.9.
            if (touch.worldPosition.y < touchOriginalY)
            {
                Vector3 tempPosition = moveTarget.localPosition;
                tempPosition.y = Mathf.Clamp(originalY + touch.worldPosition.y - touchOriginalY, originalY - 12, originalY);
                moveTarget.localPosition = tempPosition;

                if (!bPull)
                {
                    bPull = true;
                    ropeState = RopeStateEnum.Pull;
                    rotateDoor.TouchEvent_OnTouch(touch);
                }
            }
        }

        private void RopeTouch_OnTouchAndRelease(DPRaycastHit touch)
        {
            if (ropeState == RopeStateEnum.Idle)
            {
                // Idle means the gesture was already finished, for example when both the rope's
                // own release and the global touch-up fire, so the second call does nothing.
                return;
            }

            fingerId = -1;

            // A release within 0.2 seconds of the touch counts as a tap, even if the rope was
            // pulled.
            if (Time.time - tapTime < 0.2f)
            {
                PlayInteractAnimation(ropeTapName);
            }
            else if (bPull)
            {
                moveTarget.DOLocalMoveY(originalY, 0.15f).OnComplete(() =>
                {
                    PlayInteractAnimation(ropePullName);
                });
            }
            else
            {
                PlayAnimation(ropeIdleName);
            }

            LocalSceneManager.Instance.SoundPlayer.Stop("AmusementPark_Slingshot_Tension");

            ropeState = RopeStateEnum.Idle;
            bPull = false;
        }

        private float PlayAnimation(string animationName)
        {
            isPlayingAnimation = false;
            ropeAnimation.CrossFade(animationName, 0.2f);
            return ropeAnimation[animationName].length;
        }

        private void PlayInteractAnimation(string animationName)
        {
            float animationTime = PlayAnimation(animationName);
            isPlayingAnimation = true;
            // Cancels any pending return to idle so an earlier clip's timer cannot cut this one
            // short.
            InvokeHelper.CancelInvoke(playAnimationInvoke);
            playAnimationInvoke = InvokeHelper.Invoke(() =>
            {
                PlayAnimation(ropeIdleName);
            }, animationTime);
        }

        private enum RopeStateEnum
        {
            Idle,
            Tap,
            Pull
        }
    }
}
