/*
 * Sets two clock hands to the device's local time and, while the clock is held, spins the minute
 * hand with a constant speed, moving the hour hand back one hour step per pass. OnTouch plays the
 * sound and starts MoveArrow. The hour tween's completion resets the minute hand to zero, then
 * starts another pass if isTouching is still set or stops the stored sound if not. isMoving blocks
 * overlapping passes.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;
using System;

namespace DRATEREX.Town.Street
{
    public class ClockController : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private float duration = 1.5f;

        [SerializeField]
        private Transform hourArrow = null;

        [SerializeField]
        private Transform minuteArrow = null;

        private bool initialized = false;

        private bool isMoving = false;

        private bool isTouching = false;

        private int soundID;

        private Tweener minuteTween;
        private Tweener hourTween;

        private void OnDestroy()
        {
            if (minuteTween != null)
            {
                minuteTween.Kill();
            }

            if (hourTween != null)
            {
                hourTween.Kill();
            }
        }

        public void Initialize()
        {
            if (initialized) 
            {
                return;
            }

            var hour = DateTime.Now.Hour;
            var min = DateTime.Now.Minute;

            // Rotation runs negative around Z; for example, 15:20 gives hour 15 % 12 = 3, so 360 -
            // 90 = 270, and minute 360 - 360 * 20 / 60 = 240, both in integer arithmetic.
            hourArrow.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 - 360 * (hour % 12) / 12));
            minuteArrow.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 - 360 * min / 60));
        }

        public void OnTouch()
        {
            if (isMoving == true)
            {
                return;
            }
            
            isTouching = true;
            soundID = LocalSceneManager.Instance.SoundPlayer.Play("Clock", transform);
            MoveArrow();
        }

        public void OnTouchUp()
        {
            isTouching = false;
        }

        public void MoveArrow()
        {
            if (isMoving == true)
            {
                return;
            }

            isMoving = true;

            // eulerAngles.z lies in [0, 360). At 0 the hand turns a full 360, otherwise it turns
            // back to zero; for example, z 240 moves 240 degrees in 1.5 * 240 / 360 = 1 s.
            float minuteToMove = minuteArrow.localRotation.eulerAngles.z == 0 ? 360 : minuteArrow.localRotation.eulerAngles.z;
            float durationToMove = duration * minuteToMove / 360;
            
            // The target is 0 or -360, and FastBeyond360 keeps a full turn from collapsing into no
            // movement.
            minuteTween = minuteArrow.DOLocalRotate(new Vector3(0, 0, minuteArrow.localRotation.eulerAngles.z - minuteToMove), durationToMove, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            // The hour hand moves 30 degrees over the same duration, and this tween's completion
            // drives the repeat.
            hourTween = hourArrow.DOLocalRotate(new Vector3(0, 0, hourArrow.localRotation.eulerAngles.z-30), durationToMove).SetEase(Ease.Linear)
            .OnComplete(OnMoveArrowFinish);
        }

        private void OnMoveArrowFinish()
        {
            // Snapping to exactly zero makes every later pass take the full-turn branch.
            minuteArrow.localRotation = Quaternion.Euler(Vector3.zero);
            isMoving = false;

            if (isTouching)
            {
                MoveArrow();
            }
            else
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
            }
        }
    }
}
