/*
 * A destroy area that first lifts tweened items sitting below the can's rim to just above topPoint
 * and only then hands them to base positioning and plays the trash sound. Items that are not
 * tweened, or are already high enough, go to the base at once. The base positioning sequence is
 * extended with a shrink.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections;

namespace DRATEREX.Town.Street
{
    public class StreetStreet1TrashCan: ActionAreaDestroy
    {
        [SerializeField]
        private Transform topPoint = null;

        private IEnumerator hooverCheck;
        private IEnumerator hooverUpdate;
        private Tweener moveTweener = null;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (moveTweener != null && moveTweener.IsPlaying())
            {
                moveTweener.Kill();
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null) 
        {
            // For example, an item at y 1 with topPoint at y 2 first moves to y 2.5 over 0.3 s.
            if (useTween && itemDraggable.transform.position.y < topPoint.position.y)
            {
                moveTweener = itemDraggable.transform.DOMove(topPoint.position + new Vector3(0, 0.5f, 0), 0.3f).OnComplete(() => 
                {
                    // The base call waits for the lift, so the item enters from above instead of
                    // from its drop height.
                    base.PositionItem(itemDraggable, useTween, desiredPosition);
                    LocalSceneManager.Instance.SoundPlayer.Play("Trashcan", transform);
                });
            }
            else
            {
                base.PositionItem(itemDraggable, useTween, desiredPosition);
                LocalSceneManager.Instance.SoundPlayer.Play("Trashcan", transform);
            }
        }

        protected override void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            base.StartPositionItemSequence(itemDraggable, targetPosition);
            // This adds a shrink to 0.3 scale over 0.5 s to the sequence the base stored for this
            // item.
            itemDraggableSequences[itemDraggable].Join(itemDraggable.transform.DOScale(0.3f, 0.5f));
        }
    }
}
