/*
 * Drives a goose that walks between random points inside a collider's bounds. About three legs in
 * ten end in a honk, after which it walks again. Items attached to its pool are hidden. A tap
 * while the pool holds any item stops the walk and plays the laying animation. At frame 2 of that
 * animation, the first held item is reparented onto a transform animated by a Unity Animation
 * clip. After the clip's length the item is released, reattached, shown again, and the goose
 * resumes walking. The tap collider is off during honking and laying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGooseItem : SaveableObjectStatic
    {
        [SerializeField]
        private ActionAreaAttach itemPool;

        [SerializeField]
        private StreetSVGAnimator walkAnimation;
        [SerializeField]
        private StreetSVGAnimator layEggAnimation;
        [SerializeField]
        private StreetSVGAnimator honkAnimation;
        [SerializeField]
        private DPTapChecker tapChecker;
        [SerializeField]
        private Collider2D areaCollider;
        [SerializeField]
        private float moveSpeed = 0.1f;
        [SerializeField]
        private Animation gooseAnimation;

        /// <summary>
        /// Set true only in play-mode Initialize. StartWalk shows the walk sprite either way but
        /// moves only when this is true.
        /// </summary>
        private bool canWalk = false;
        private bool isLayyingEgg = false;
        /// <summary>
        /// Frame handling checks this for LayEgg. LayEggAnimation sets it to LayingEgg, so one tap
        /// starts the egg sequence once.
        /// </summary>
        private GooseStateEnum gooseState = GooseStateEnum.Idle;
        private Collider2D tapCollider;
        private float animationTime;
        /// <summary>
        /// The clip name is used both to read the clip's length and to play it.
        /// </summary>
        private string layAnimationName = "GooseLayEgg";

        /// <summary>
        /// -1 means no sound yet. PlaySound stops the previous sound only when the stored id is
        /// above zero.
        /// </summary>
        private int soundID = -1;

        private enum GooseStateEnum
        {
            Idle,
            Walk,
            Honk,
            LayEgg,
            LayingEgg
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                layEggAnimation.OnComplete.AddListener(OnLayEggComplete);
                layEggAnimation.OnFrameChange.AddListener(OnLayEggFrameChange);
                honkAnimation.OnComplete.AddListener(OnHonkComplete);

                itemPool.OnItemAttached += ItemPool_OnItemAttached;
                tapChecker.OnTap += TapChecker_OnTap;

                // The BoxCollider2D on this object, switched off to block taps while honking or
                // laying.
                tapCollider = GetComponent<BoxCollider2D>();
                canWalk = true;
                StartWalk();

                // The clip length in seconds, used as the wait before the item is released.
                animationTime = gooseAnimation[layAnimationName].length;
            }
        }

        private void OnDestroy()
        {
            layEggAnimation.OnComplete.RemoveListener(OnLayEggComplete);
            layEggAnimation.OnFrameChange.RemoveListener(OnLayEggFrameChange);
        }

        private void TapChecker_OnTap(TapInfo obj)
        {
            // With nothing in the pool there is nothing to lay, so the tap is ignored.
            if (itemPool.PossessedObjects.Count <= 0)
                return;
            ToggleInputCollider(false);
            StopWalk();
            ChangeSVGState(GooseStateEnum.LayEgg);
            layEggAnimation.Restart();
            PlaySound("FairyTailRide_Goose_Laying");
        }

        private void OnLayEggComplete(StreetSVGAnimator animator)
        {
        }

        private void OnLayEggFrameChange(StreetSVGAnimator animator, int index)
        {
            // Frame 2 of the laying animation hands the item to the clip. The state check stops
            // the handover from running again until FinishLay.
            if (index == 2 && gooseState == GooseStateEnum.LayEgg)
            {
                LayEggAnimation();
            }
        }

        /// <summary>
        /// After the honk finishes, taps are enabled again and walking resumes.
        /// </summary>
        private void OnHonkComplete(StreetSVGAnimator animator)
        {
            ToggleInputCollider(true);
            StartWalk();
        }

        private void ItemPool_OnItemAttached(ActionAreaAttach area, ItemDraggable item)
        {
            // Items dropped into the pool are hidden until they are laid.
            item.ToggleObject(ObjectState.InActive, true);
        }

        private void StopWalk()
        {
            walkAnimation.Stop();
            // The walk animator is left showing its first frame.
            walkAnimation.UpdateFrame(0);
            // Kills the move tween without completing it, so its pending Walk or PlayHonk callback
            // does not run.
            transform.DOKill();
        }

        private void StartWalk()
        {
            // The sprite switches to walking before the canWalk check, so it shows even when no
            // move starts.
            ChangeSVGState(GooseStateEnum.Walk);
            if (canWalk)
            {
                walkAnimation.Restart();
                Walk();
            }

        }

        private void PlayHonk()
        {
            StopWalk();
            ChangeSVGState(GooseStateEnum.Honk);
            honkAnimation.Restart();
            PlaySound("FairyTailRide_Goose_Honk");
            ToggleInputCollider(false);
        }

        private void LayEggAnimation()
        {
            // Takes the first held item. TapChecker_OnTap only got this far when the pool was
            // non-empty.
            var item = itemPool.PossessedObjects[0] as ItemDraggable;
            gooseAnimation.Play(layAnimationName);
            gooseState = GooseStateEnum.LayingEgg;
            itemPool.InterruptAction(item);

            StartCoroutine(DelayStartLay(item));
        }

        private IEnumerator DelayStartLay(ItemDraggable item)
        {
            // Waits one frame. The item is then zeroed under the animated transform, which makes
            // it follow the clip.
            yield return null;
            item.transform.parent = gooseAnimation.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            // The timer for the release starts here, one frame after the clip began.
            InvokeHelper.Invoke(FinishLay, item, animationTime);
        }

        private void FinishLay(ItemDraggable item)
        {
            // Setting the parent keeps the item's world position, so it stays where the clip left
            // it.
            item.transform.parent = null;
            item.transform.localRotation = Quaternion.identity;

            item.TryToAttach(null, null, true);

            item.ToggleObject(ObjectState.Active, true);
            ToggleInputCollider(true);
            StartWalk();
            // This runs after StartWalk, so the state ends as Idle while the walk sprite stays
            // visible.
            gooseState = GooseStateEnum.Idle;
        }

        private void GetNewPosition(ref Vector2 targetPosition)
        {
            targetPosition.x = UnityEngine.Random.Range(areaCollider.bounds.min.x, areaCollider.bounds.max.x);
            targetPosition.y = UnityEngine.Random.Range(areaCollider.bounds.min.y, areaCollider.bounds.max.y);
            // Flips the first child toward the target. A target to the right sets its right vector
            // to -transform.right, and a target to the left or level restores it.
            if (transform.position.x < targetPosition.x)
            {
                transform.GetChild(0).right = -transform.right;
            }
            else
            {
                transform.GetChild(0).right = transform.right;
            }
        }

        private void Walk()
        {
            // Kills any running move so only one walk chain runs.
            transform.DOKill();
            Vector2 itemPosition = Vector2.one;
            GetNewPosition(ref itemPosition);
            float moveTime = ItemTweener.GetMoveTime(transform.position, itemPosition) * UnityEngine.Random.Range(0.8f, 1.2f);

            TweenCallback finishAction = Walk;
            // A roll above 0.7 ends this leg with a honk, about 30% of the time. Otherwise the
            // next leg follows.
            if (UnityEngine.Random.Range(0, 1f) > 0.7f)
            {
                finishAction = PlayHonk;
            }

            // The duration is divided by moveSpeed as well. The default 0.1 makes legs ten times
            // the base time.
            transform.DOMove(itemPosition, moveTime * 1 / moveSpeed).SetEase(Ease.Linear).OnComplete(finishAction);
        }

        private void PlaySound(string soundName)
        {
            // Stops the previous sound so the laying and honk sounds do not overlap.
            if (soundID > 0)
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID, -1f);
            soundID = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
        }

        private void ChangeSVGState(GooseStateEnum state)
        {
            gooseState = state;
            // Walk, Honk and LayEgg each show exactly one animator, and any other state hides all
            // three.
            walkAnimation.SvgRender.enabled = state == GooseStateEnum.Walk;
            honkAnimation.SvgRender.enabled = state == GooseStateEnum.Honk;
            layEggAnimation.SvgRender.enabled = state == GooseStateEnum.LayEgg;
        }

        private void ToggleInputCollider(bool activeCollider)
        {
            tapCollider.enabled = activeCollider;
        }
    }
}
