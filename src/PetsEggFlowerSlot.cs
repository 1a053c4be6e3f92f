/*
 * Runs a flower slot that takes dragged eggs and pets. TriggerBounce marks the slot busy, hides
 * the dropped item and plays the attach animation. 1.5 seconds later OnAttachCallback either
 * recycles the item or bounces it, then frees the slot. Eggs and unicorn or dragon pets close the
 * slot first through ToggleAnimation; when closing finishes, the end animation plays and hands
 * back to the idle loop. Recycling passes the first held item to recycleArea, tells the single
 * recycle listener and sends a particle along an arched path to flyTarget. The idle, open-idle and
 * get-item effects swap according to the inherited open flag.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class PetsEggFlowerSlot : PetsInteractFlowerSlot
    {
        /// <summary>
        /// Destroy area that receives the item handed over in RecycleHatchable.
        /// </summary>
        [SerializeField]
        private ActionAreaDestroy recycleArea;
        [SerializeField]
        private EffectController attachFinishEffect;
        [SerializeField]
        private EffectController idleEffect;
        [SerializeField]
        private EffectController getItemEffect;
        [SerializeField]
        private EffectController flyEffect;
        [SerializeField]
        private EffectController openIdleEffect;
        [SerializeField]
        private Transform flyTarget;
        [SerializeField]
        private StreetSVGAnimator[] idleAnimators;
        [SerializeField]
        private StreetSVGAnimator[] attachAnimators;
        [SerializeField]
        private StreetSVGAnimator[] endAnimators;

        /// <summary>
        /// Single listener set by AddRecycleListener; a later call replaces the earlier one.
        /// </summary>
        private System.Action RecycleDelegate;
        private Vector3 flyStartPosition;
        private Vector3 flyEndPosition;
        /// <summary>
        /// Three points (start, raised midpoint, end) built once in Initialize and reused by every
        /// flight.
        /// </summary>
        private Vector3[] flyPath;
        /// <summary>
        /// Guards PlayFlyEffect so that a recycle during a flight does not restart the tween.
        /// </summary>
        private bool flying;
        /// <summary>
        /// True from TriggerBounce until OnAttachCallback; while it is set, the slot refuses drop
        /// and hover triggers.
        /// </summary>
        private bool inInteracting;
        /// <summary>
        /// Action stored by StartAttachProcess and run at most once by OnAttachCallback.
        /// </summary>
        private System.Action attachCallback;

        public override void Initialize()
        {
            base.Initialize();
            // Positions are read only in play mode, so initialization in the editor leaves the
            // path unset.
            if (Application.isPlaying)
            {
                flyStartPosition = flyEffect.transform.position;
                flyEndPosition = flyTarget.position;
                // Example: a start of (0,0,0) and an end of (10,0,0) give a midpoint of (5,0,0),
                // which is lifted to (5,5,0), so the flight arcs upward.
                Vector3 middlePoint = (flyStartPosition + flyEndPosition) / 2;
                middlePoint.y += 5;
                flyPath = new Vector3[] {flyStartPosition, middlePoint, flyEndPosition};

                // The idle effect waits until the scene has finished initializing; the handler
                // removes itself, so it runs once.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            PlayIdleEffect();
        }

        public void AddRecycleListener(System.Action callback)
        {
            RecycleDelegate = callback;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus)
        {
            return !inInteracting && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return !inInteracting && base.CanItemTriggerHooverArea(item);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            PlayGetItemEffect();
        }

        protected override void TriggerBounce(ItemDraggable item)
        {
            // Set before the branch, so both paths block new triggers until OnAttachCallback
            // clears the flag.
            inInteracting = true;
            if (IsInteractable(item))
            {
                // Interactable items close the slot first; the attach sequence, and then the
                // recycle, start only once closing reports completion.
                ToggleAnimation(false, () =>
                {
                    StartAttachProcess(item, RecycleHatchable);
                });
            }
            else
            {
                // Other items run the same attach animation but are bounced back out afterward
                // instead of being recycled.
                StartAttachProcess(item, () => DoBounce(item));
            }
        }

        private void StartAttachProcess(ItemDraggable item, System.Action attachCallback)
        {
            this.attachCallback = attachCallback;
            // Open renders and the item are hidden and the idle loops stopped before the attach
            // animators start, so only attach frames show.
            ToggleOpenAnimatorRenders(false);
            item.ToggleObject(ObjectState.InActive);
            ToggleIdleAnimation(false);
            PlayAttachAnimation();
        }

        /// <summary>
        /// Any open or close toggle resets the visuals and stops the end animators. Their
        /// completion listener is removed, so an unfinished end sequence cannot later switch the
        /// idle loop back on.
        /// </summary>
        protected override void OnOpenAnimatorToggle(bool open)
        {
            PlayIdleEffect();
            foreach (StreetSVGAnimator animator in idleAnimators)
            {
                animator.SvgRender.enabled = false;
            }

            foreach (StreetSVGAnimator animator in attachAnimators)
            {
                animator.SvgRender.enabled = false;
            }

            foreach (StreetSVGAnimator animator in endAnimators)
            {
                animator.Stop();
                animator.OnComplete.RemoveListener(OnEndAnimationFinish);
                animator.SvgRender.enabled = false;
            }
        }

        protected override void OnCloseAnimationFinish()
        {
            base.OnCloseAnimationFinish();
            ToggleOpenAnimatorRenders(false);
            PlayEndAnimation();
        }

        private void PlayEndAnimation()
        {
            // Only the first end animator is listened to; its completion stands for the whole
            // group.
            endAnimators[0].OnComplete.AddListener(OnEndAnimationFinish);
            foreach (StreetSVGAnimator animator in endAnimators)
            {
                animator.SvgRender.enabled = true;
                animator.Restart();
            }
        }

        private void OnEndAnimationFinish(StreetSVGAnimator animator)
        {
            animator.OnComplete.RemoveListener(OnEndAnimationFinish);
            foreach (StreetSVGAnimator anim in endAnimators)
            {
                anim.SvgRender.enabled = false;
            }

            ToggleIdleAnimation(true);
        }

        private void ToggleIdleAnimation(bool on)
        {
            foreach (StreetSVGAnimator animator in idleAnimators)
            {
                animator.SvgRender.enabled = on;
                if (on)
                {
                    animator.Restart();
                }
                else
                {
                    animator.Stop();
                }
            }
        }

        private void PlayAttachAnimation()
        {
            // Again only the first animator is listened to; its completion hides every attach
            // render and restarts idle.
            attachAnimators[0].OnComplete.AddListener(OnAttachAnimationFinish);
            foreach (StreetSVGAnimator animator in attachAnimators)
            {
                animator.SvgRender.enabled = true;
                animator.Restart();
            }

            // The callback is timed on its own: it fires 1.5 seconds after the start, whether or
            // not the attach animators have finished.
            Invoke("OnAttachCallback", 1.5f);
        }

        private void OnAttachCallback()
        {
            if (attachCallback != null)
            {
                attachCallback();
                attachCallback = null;
            }

            inInteracting = false;
            attachFinishEffect.Play();
        }

        private void OnAttachAnimationFinish(StreetSVGAnimator animator)
        {
            animator.OnComplete.RemoveListener(OnAttachAnimationFinish);
            foreach (StreetSVGAnimator anim in attachAnimators)
            {
                anim.SvgRender.enabled = false;
            }
            
            // Resets the inherited open flag, so later calls to PlayIdleEffect choose the closed
            // idle effect.
            open = false;
            ToggleIdleAnimation(true);
        }

        /// <summary>
        /// Hatchable eggs, and pets whose visual reports Unicorn or Dragon, are interactable; every
        /// other item is not.
        /// </summary>
        protected override bool IsInteractable(ItemDraggable item)
        {
            bool interactable = false;
            if (item is HatchableEgg)
            {
                interactable = true;
            }
            else
            {
                ItemPet petItem = item as ItemPet;
                if (petItem != null)
                {
                    interactable = petItem.PetVisual.GetPetType() == ItemPetType.Unicorn || petItem.PetVisual.GetPetType() == ItemPetType.Dragon;
                }
            }

            return interactable;
        }

        private void RecycleHatchable()
        {
            // With nothing held there is nothing to recycle, and neither the listener nor the fly
            // effect runs.
            if (PossessedObjects.Count == 0)
            {
                return;
            }

            ItemDraggable recyclable = PossessedObjects[0] as ItemDraggable;
            if (recyclable != null)
            {
                InterruptAction(recyclable);
                recycleArea.TriggerAction(recyclable, false);
                RecycleDelegate();
                PlayFlyEffect();
            }
        }

        private void PlayIdleEffect()
        {
            if (open)
            {
                idleEffect.Stop();
                openIdleEffect.Play();
            }
            else
            {
                idleEffect.Play();
                openIdleEffect.Stop();
            }
        }

        private void PlayGetItemEffect()
        {
            idleEffect.Stop();
            getItemEffect.Play();
            // Invoked by name after 1.5 seconds; PlayIdleEffect reads open at that later moment.
            Invoke("PlayIdleEffect", 1.5f);
        }

        private void PlayFlyEffect()
        {
            if (!flying)
            {
                flying = true;
                flyEffect.Play();
                // The effect follows a Catmull-Rom path through the three points over 3 seconds,
                // then stops and snaps back to its start so the next flight begins from the same
                // place.
                flyEffect.transform.DOPath(flyPath, 3f, PathType.CatmullRom, PathMode.Full3D).OnComplete(() =>
                {
                    flyEffect.Stop();
                    flyEffect.transform.position = flyStartPosition;
                    flying = false;
                });
            }
        }
    }
}
