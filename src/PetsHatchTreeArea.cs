/*
 * Holds the tree's eggs. ReloadEggs deactivates them and lines them up at reference points, and
 * SetupFirstEgg activates the first egg and reports its first drag once. In edit mode the eggs are
 * placed instantly.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class PetsHatchTreeArea : ActionAreaAttach
    {
        /// <summary>
        /// One-shot callback for the first egg's drag start.
        /// </summary>
        private System.Action DragDelegate;

        [SerializeField]
        private Transform[] eggPositionReferences;

        private ItemDraggable readyItem;

        public override void Initialize()
        {
            base.Initialize();
            if (!Application.isPlaying)
            {
                ReloadEggs(null, false);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            // On interruption, the first held item stops reporting drag starts to this area.
            if (PossessedObjects.Count > 0)
            {
                (PossessedObjects[0] as ItemDraggable).OnItemDragStart -= HandleOnItemDragStart;
            }
        }

        public void ReloadEggs(System.Action callback, bool withTween = true)
        {
            float delay = 0;
            // Example: three eggs get delays of 0, 0.2 and 0.4 seconds, and only the first carries
            // callback because it is nulled after the first pass. With no eggs the callback never
            // runs, and without tweening it is not called at all.
            for (int i = 0; i < this.PossessedObjects.Count; i++)
            {
                HatchableEgg petsEggItem = this.PossessedObjects[i] as HatchableEgg;
                if (petsEggItem != null)
                {
                    petsEggItem.SetInitializeState(ObjectState.InActive);
                }
                MoveEggTo(this.PossessedObjects[i].transform, GetTargetPosition(i), delay, callback, withTween);
                delay += 0.2f;
                callback = null;
            }
        }

        public Transform SetupFirstEgg(System.Action callback)
        {
            DragDelegate = callback;
            if (PossessedObjects.Count > 0)
            {
                readyItem = PossessedObjects[0] as ItemDraggable;
                readyItem.ToggleObject(ObjectState.Active);
                readyItem.OnItemDragStart += HandleOnItemDragStart;
            }

            // Returns readyItem's transform, or null if none has been stored.
            return readyItem == null ? null : readyItem.transform;
        }

        private void HandleOnItemDragStart(ItemDraggable item)
        {
            // Unsubscribes first, so the delegate fires at most once per setup.
            item.OnItemDragStart -= HandleOnItemDragStart;
            if (DragDelegate != null)
            {
                DragDelegate();
                DragDelegate = null;
            }
        }

        private Vector3 GetTargetPosition(int index)
        {
            // Indices past the last reference share it: with 3 references, eggs 3 and 4 both go to
            // reference 2.
            index = Mathf.Clamp(index, 0, eggPositionReferences.Length - 1);
            return eggPositionReferences[index].position;
        }

        private void MoveEggTo(Transform egg, Vector3 position, float delay, System.Action callback, bool withTween)
        {
            if (withTween)
            {
                // One-second move that starts after the stagger delay.
                egg.DOMove(position, 1).SetDelay(delay).OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
            }
            else
            {
                egg.position = position;
            }
        }
    }
}
