/*
 * Places items in a pool. Items denser than water and all animals sink to bottomPoint's height;
 * others float just below floatingPoint and bob. While an animal is in the pool, its hands accept
 * only small items, and a big or huge held item is redirected. Interrupting the action stops the
 * item's tweens and sets both hands back to small, big and huge. Unwrapped items with mud are
 * cleaned once positioned.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterSwimmingPoolArea : ActionAreaAttach
    {
        [SerializeField]
        private Transform floatingPoint;
        [SerializeField]
        private Transform bottomPoint;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            //循序漸進一定要kill掉不然會出bug
            foreach (var item in PossessedObjects)
            {
                item.transform.DOKill();
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            // X comes from GetItemTargetPosition plus the animal offset; only y is replaced below.
            Vector2 targetPosition = this.GetItemTargetPosition(itemDraggable.transform.position, desiredPosition);
            targetPosition += this.GetAnimalTargetPositionOffset(itemDraggable);
            if (itemDraggable.Density == ItemDraggableDensity.HigherThanWater || itemDraggable is Animal)
            {
                targetPosition.y = bottomPoint.position.y;
            }
            else
            {
                // Floating items sit 30% of their collider height under the float line, so a
                // collider 1.0 tall ends 0.3 below floatingPoint. These items need a Collider2D.
                targetPosition.y = floatingPoint.position.y - itemDraggable.GetComponent<Collider2D>().bounds.size.y * 0.3f;
            }
            base.PositionItem(itemDraggable, useTween, targetPosition);
            LocalSceneManager.Instance.SoundPlayer.Play("General_Water_Splash", targetPosition);
            //如果是動物，就要把手上比較大的物件清掉
            if (itemDraggable is Animal)
            {
                Animal animal = itemDraggable as Animal;
                // Hands are limited to small items before the held items are checked.
                animal.LeftHandArea.AcceptedItemSizes = ItemDraggableSize.ItemSmall;
                animal.RightHandArea.AcceptedItemSizes = ItemDraggableSize.ItemSmall;
                this.TryToReleaseHandItem(animal.LeftHandArea);
                this.TryToReleaseHandItem(animal.RightHandArea);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            if (itemDraggable.Density != ItemDraggableDensity.HigherThanWater && !(itemDraggable is Animal))
            {
                // The bob target is 10% of the collider height below the settled local y. With
                // Yoyo and -1 loops, the item moves down and back forever, 1 s each way.
                float floatingY = itemDraggable.transform.localPosition.y - itemDraggable.GetComponent<Collider2D>().bounds.size.y * 0.1f;
                itemDraggable.transform.DOLocalMoveY(floatingY, 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            }
            if (itemDraggable.IsWrapped() == false && itemDraggable is IMudVisual)
            {
                (itemDraggable as IMudVisual).CleanItemMud();
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            // Ends the bobbing tween, which would otherwise keep looping.
            itemDraggable.transform.DOKill();
            if (itemDraggable is Animal)
            {
                Animal animal = itemDraggable as Animal;
                // Sets all three sizes whatever the hands accepted before entering the pool.
                animal.LeftHandArea.AcceptedItemSizes =
                    ItemDraggableSize.ItemSmall |
                    ItemDraggableSize.ItemBig |
                    ItemDraggableSize.ItemHuge;
                animal.RightHandArea.AcceptedItemSizes =
                    ItemDraggableSize.ItemSmall |
                    ItemDraggableSize.ItemBig |
                    ItemDraggableSize.ItemHuge;
            }
        }

        private void TryToReleaseHandItem(ActionAreaAnimalHandSlot handSlot)
        {
            if (handSlot.PossessedObjects.Count > 0)
            {
                var item = handSlot.PossessedObjects[0] as ItemDraggable;
                // Only the first held item of each hand is checked; small items stay.
                if (item.Size == ItemDraggableSize.ItemBig || item.Size == ItemDraggableSize.ItemHuge)
                {
                    handSlot.RedirectCurrentItem(item);
                }
            }
        }
    }
}
