/*
 * Swings a pivot back and forth while an item sits in the slot, and lets the swing die down after
 * the item leaves. Each swing is a 0.5 s rotation out and back, and its completion calls
 * TryToStartSwingTween again, switching sides each time.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
public class PetsHospitalSwingSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        private Transform pivot = null;

        [SerializeField]
        private float angle = 10;

        private Tweener swingTween = null;
        private bool isLeft = false;
        private float targetAngle = 0;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (swingTween != null)
            {
                swingTween.Kill();
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            // A new chain starts only when none is running, since a running chain restarts itself.
            if (swingTween == null || !swingTween.IsActive())
            {
                TryToStartSwingTween();
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
        }

        private void TryToStartSwingTween()
        {
            if (IsSlotTaken() == false)
            {
                // With angle 10, the swings after the item leaves go 8, 6, 4, 2, and then the
                // chain stops once the angle reaches 0.
                if (targetAngle > 0)
                {
                    targetAngle -= 2;
                }

                if (targetAngle <= 0)
                {
                    return;
                }
            }
            else
            {
                targetAngle = angle;
            }
            isLeft = !isLeft;

            swingTween = pivot.DOLocalRotate(new Vector3(0, 0, isLeft ? -targetAngle : targetAngle), 0.5f);
            swingTween.SetEase(Ease.OutQuad);
            // Two yoyo loops carry the pivot out to the target and back to where it started.
            swingTween.SetLoops(2, LoopType.Yoyo);
            swingTween.OnComplete(TryToStartSwingTween);
        }
    }
}
