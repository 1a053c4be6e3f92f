/*
 * Drives a treatment bed slot with three touch controls. Tapping the head or foot toggles that
 * part's SVG animation and tilts the held item's parent by 8 degrees per part whose direction is
 * true. Tapping the body moves the whole bed between downPoint and upPoint. From scene
 * initialization, a hint loop flicks the frames of parts that are lowered and idle; any head or
 * foot tap stops the loop and schedules it again 3 s later. Items are placed through an overridden
 * PositionItem.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using DPCommon;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterLiftBed : ActionAreaAttachSlot
    {
        [SerializeField]
        private StreetSVGAnimator headAnimator;
        [SerializeField]

        private StreetSVGAnimator footAnimator;
        [SerializeField]
        private Transform upPoint;
        [SerializeField]
        private Transform downPoint;
        [SerializeField]
        private GameObject footTapAreaClosed;
        [SerializeField]
        private GameObject footTapAreaOpened;

        [SerializeField]
        private Transform headSoundPoint;
        [SerializeField]
        private Transform bodySoundPoint;
        [SerializeField]
        private Transform footSoundPoint;

        /// <summary>
        /// Kept so a body tap is ignored while the bed is still moving.
        /// </summary>
        private Tweener upDownTween;
        private bool isUp = false;

        /// <summary>
        /// Each flag mirrors the direction last given to its animator; true adds 8 degrees of tilt
        /// in RotateBed.
        /// </summary>
        private bool headDirection = false;
        private bool footDirection = false;

        /// <summary>
        /// Handle of the pending 3 s restart of the hint loop, kept so a new tap can cancel it
        /// before scheduling another.
        /// </summary>
        private IEnumerator noticeInvoke = null;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (upDownTween != null)
            {
                upDownTween.Kill();
            }
            // Also stops any tilt still running on the item parent.
            itemParent.DOKill();
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing before adding keeps a single subscription if Initialize runs more than
                // once.
                footAnimator.OnComplete.RemoveListener(OnFootAnimatorEnd);
                footAnimator.OnComplete.AddListener(OnFootAnimatorEnd);
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform itemTransform = itemDraggable.transform;
            // Items go under itemParent when it is set, so they tilt with it; z is then zeroed in
            // local space.
            itemTransform.parent = itemParent != null ? itemParent : transform;
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0);
            Vector2 targetPosition = Vector2.zero;
            if (itemDraggable is ItemBlot)
            {
                // Blots keep the requested position, so they need a desiredPosition; Value throws
                // InvalidOperationException when it is null. Other items use the local attach
                // point plus the animal offset.
                targetPosition = desiredPosition.Value;
                this.StartPositionItemSequence(itemDraggable, targetPosition);
            }
            else
            {
                targetPosition = this.slotAttachPoint.localPosition;
                targetPosition += this.GetAnimalTargetPositionOffset(itemDraggable);
                this.StartLocalPositionItemSequence(itemDraggable, targetPosition);
            }
            this.SortInArea(itemDraggable, targetPosition);
        }

        private void OnSceneInited()
        {
            TryToPlayNoticFrame();
        }

        public void OnHeadAreaTouch()
        {
            // Taps during an animation are ignored, so the flag and the animator direction stay in
            // step.
            if (headAnimator.isPlaying)
            {
                return;
            }
            StopPlayNoticeFrame();
            headDirection = !headDirection;
            headAnimator.direction = headDirection;
            headAnimator.Restart();
            RotateBed();
            LocalSceneManager.Instance.SoundPlayer.Play(headDirection == false ? "FirstAidCenter_Bed_Head_Transform_Down" : "FirstAidCenter_Bed_Head_Transform_Up", headSoundPoint);
        }

        public void OnFootAreaTouch()
        {
            if (footAnimator.isPlaying)
            {
                return;
            }
            StopPlayNoticeFrame();
            footDirection = !footDirection;
            footAnimator.direction = footDirection;
            footAnimator.Restart();
            RotateBed();
            LocalSceneManager.Instance.SoundPlayer.Play(footDirection == false ? "FirstAidCenter_Bed_Head_Transform_Up" : "FirstAidCenter_Bed_Head_Transform_Down", footSoundPoint);
        }

        private void OnFootAnimatorEnd(StreetSVGAnimator animator)
        {
            // Shows the tap area that matches the foot's final direction.
            footTapAreaOpened.SetActive(animator.direction);
            footTapAreaClosed.SetActive(!animator.direction);
        }

        private void RotateBed()
        {
            // Example: head true and foot false gives 8 degrees, both true gives 16, and neither
            // gives 0.
            float angle = 0;
            if (headAnimator.direction == true)
            {
                angle += 8;
            }
            if (footAnimator.direction == true)
            {
                angle += 8;
            }
            // Killing first keeps an older rotation from fighting the new one.
            itemParent.DOKill();
            itemParent.DOLocalRotate(new Vector3(0, 0, angle), 0.85f);
        }

        public void OnBodyAreaTouch()
        {
            if (upDownTween != null && upDownTween.IsActive() == true)
            {
                return;
            }
            isUp = !isUp;
            // Moves the bed only along world Y, over 0.5 s.
            upDownTween = transform.DOMoveY(
                isUp == false ? downPoint.position.y : upPoint.position.y, 0.5f);
            LocalSceneManager.Instance.SoundPlayer.Play(isUp == false ? "FirstAidCenter_Bed_Transform_Down" : "FirstAidCenter_Bed_Transform_Up", bodySoundPoint);
        }

        private void TryToPlayNoticFrame()
        {
            // Started by name so StopCoroutine with the same string can stop it.
            this.StartCoroutine("PlayNoticeFrame");
        }

        private void StopPlayNoticeFrame()
        {
            this.StopCoroutine("PlayNoticeFrame");
            // Cancels any earlier scheduled restart, so only one is pending.
            InvokeHelper.CancelInvoke(noticeInvoke);
            noticeInvoke = InvokeHelper.Invoke(TryToPlayNoticFrame, 3);
        }

        private IEnumerator PlayNoticeFrame()
        {
            // Only parts that are lowered and not animating get the hint; this is decided once,
            // when the loop starts.
            bool isRotateHead = false;
            bool isRotateFoot = false;
            if (headAnimator.direction == false && headAnimator.isPlaying == false)
            {
                isRotateHead = true;
            }
            if (footAnimator.direction == false && footAnimator.isPlaying == false)
            {
                isRotateFoot = true;
            }

            // Three cycles of frame 1 then frame 0, half a second each, about 3 s in all, ending
            // on frame 0.
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.5f);
                UpdateAnimatorFrame(isRotateHead, isRotateFoot, 1);
                yield return new WaitForSeconds(0.5f);
                UpdateAnimatorFrame(isRotateHead, isRotateFoot, 0);
            }
            // Schedules itself again, so the hint repeats roughly every 6 s until a tap stops it.
            noticeInvoke = InvokeHelper.Invoke(TryToPlayNoticFrame, 3);
        }

        private void UpdateAnimatorFrame(bool isHead, bool isFoot, int index)
        {
            if (isHead == true)
            {
                headAnimator.UpdateFrame(index);
            }
            if (isFoot == true)
            {
                footAnimator.UpdateFrame(index);
            }
        }
    }
}
