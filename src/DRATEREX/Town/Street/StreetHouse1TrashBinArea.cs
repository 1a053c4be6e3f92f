/*
 * Takes dropped items for destruction, optionally flying them in with a jump, and restarts an
 * animation with a sound when an item lands or the bin is touched. Initialize hooks the receiver's
 * touch event, and a touch replays the animation only while it is not already playing. With
 * useTween, TriggerAction records the item for destruction, starts a jump to the attach point and
 * defers the base action to the jump's end. Without it, the base action runs at once. The jump
 * sequence is killed on interruption or destroy.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using DPCommon;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1TrashBinArea : ActionAreaDestroy
    {
        [SerializeField]
        private StreetSVGAnimator animation = null;
        [SerializeField]
        private DPRaycastReceiver receiver = null;

        private Sequence jumpSequence;

        public override void Initialize()
        {
            base.Initialize();
            if(Application.isPlaying && receiver != null)
            {
                receiver.OnTouch += HandleOnTouch;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            TryKillTween();
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            if (!animation.isPlaying)
            {
                PlayAnimation();
            }
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
        {
            // Any passed desiredPosition is replaced with the attach point, or with the area's own
            // position when no attach point is set.
            desiredPosition = slotAttachPoint != null ? slotAttachPoint.position : transform.position;
            if (CanItemTriggerArea(item))
            {
                var areaBlocker = item as IAreaColliderBlocker;
                if (areaBlocker != null)
                {
                    // Items implementing IAreaColliderBlocker get their area collider state set to
                    // false before they move.
                    areaBlocker.ForceToSetAreaColliderState(false);
                }

                item.ToggleObject(ObjectState.InActive, true);
                RecordDestroyingObject(item);

                if (useTween)
                {

                    // The jump is 1 unit high, one bounce, over 1 s; the call returns true before
                    // destruction, which happens in the completion callback.
                    jumpSequence = item.transform.DOJump(desiredPosition.Value, 1f, 1, 1f).OnComplete(() =>
                        OnItemOnDestroyPoint(item, desiredPosition));
                    return true;
                }

                return base.TriggerAction(item, useTween, desiredPosition);
            }

            return false;
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            TryKillTween();
        }

        private void OnItemOnDestroyPoint(ItemDraggable item, Vector2? desiredPosition = null)
        {
            // This calls the base directly, skipping this override's checks, since the item was
            // already recorded and toggled before the jump.
            base.TriggerAction(item, true, desiredPosition);
            // Clearing the field stops TryKillTween from acting on a finished sequence.
            jumpSequence = null;

            PlayAnimation();
        }

        private void PlayAnimation()
        {
            animation.Restart();

            LocalSceneManager.Instance.SoundPlayer.Play("Trashcan", transform);
        }

        protected override void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            base.StartPositionItemSequence(itemDraggable, targetPosition);
            // This adds a shrink to 0.3 scale over 0.5 s to the sequence the base stored under
            // this item's key.
            itemDraggableSequences[itemDraggable].Join(itemDraggable.transform.DOScale(0.3f, 0.5f));
        }

        private void TryKillTween()
        {
            if (jumpSequence != null && jumpSequence.IsPlaying())
            {
                jumpSequence.Kill();
            }
        }
    }

}
