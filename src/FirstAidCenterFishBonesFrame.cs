/*
 * Runs a bone puzzle that pays out a hidden item. Items placed in hiddenArea are hidden. After the
 * scene is initialized, placing an item in any other owned area checks whether every bone slot is
 * filled. When all are filled, it plays an effect and, 0.3 s later, makes the first hidden item
 * jump out to jumpOutPoint and land in jumpOutArea. On scene initialization, bones already in
 * slots are pulled out and handed back to the scene as orphans, so the puzzle starts empty after a
 * load.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterFishBonesFrame : SaveableObjectStatic
    {
        [SerializeField]
        private ActionAreaAttach hiddenArea;
        [SerializeField]
        private ActionAreaAttach jumpOutArea;
        [SerializeField]
        private List<ActionAreaAttachSlot> boneSlots;
        [SerializeField]
        private EffectController effect;
        [SerializeField]
        private Transform jumpOutPoint;

        /// <summary>
        /// Stays false until the scene finishes initializing, so items restored into slots while
        /// loading play no sound and start no check.
        /// </summary>
        private bool isSceneInited = false;

        /// <summary>
        /// Cooldown end in Time.time seconds. Starting at -1 lets the first completed puzzle pass
        /// at once; after that, a reward can be released at most once every 5 s.
        /// </summary>
        private float nextDropItemTime = -1;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        private void OnSceneInited()
        {
            isSceneInited = true;
            foreach (var boneSlot in boneSlots)
            {
                if (boneSlot.IsSlotTaken() == true)
                {
                    // Only the first possessed object of each taken slot is ejected; it is
                    // interrupted before being reported as orphaned.
                    var bone = boneSlot.PossessedObjects[0] as ItemDraggable;
                    boneSlot.InterruptAction(bone);
                    LocalSceneManager.Instance.NotifyOrphanItem(bone);
                }
            }
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);
            if (area == hiddenArea)
            {
                // Hidden items stay inactive and out of sight until the puzzle releases them.
                item.ToggleObject(ObjectState.InActiveAndHiding);
            }
            else
            {
                if (isSceneInited == true)
                {
                    TryToCheckBones();
                    LocalSceneManager.Instance.SoundPlayer.Play("Playground_Puzzle_Insert", this.transform);
                }
            }
        }

        private void TryToCheckBones()
        {
            // Any empty slot ends the check; an empty boneSlots list counts as complete.
            foreach (var boneSlot in boneSlots)
            {
                if (boneSlot.IsSlotTaken() == false)
                {
                    return;
                }
            }
            if (Time.time > nextDropItemTime)
            {
                // With nothing hidden, a finished puzzle does nothing and the cooldown is not
                // started.
                if (hiddenArea.PossessedObjects.Count > 0)
                {
                    nextDropItemTime = Time.time + 5;
                    this.effect.Play(0);
                    InvokeHelper.Invoke(() =>
                    {
                        TryToReleaseHiddenItem();
                    }, 0.3f);
                    LocalSceneManager.Instance.SoundPlayer.Play("Playground_Puzzle_Done", this.transform);
                }
            }
        }

        private void TryToReleaseHiddenItem()
        {
            // Checked again because the hidden item may have left during the 0.3 s delay.
            if (hiddenArea.PossessedObjects.Count > 0)
            {
                var item = hiddenArea.PossessedObjects[0] as ItemDraggable;
                item.ToggleObject(ObjectState.InActive);

                // Interrupting and force-triggering can move the item, so its hidden position is
                // put back afterwards and the jump starts from there.
                var hiddenItemPosition = item.transform.position;
                hiddenArea.InterruptAction(item);
                jumpOutArea.ForceTriggerAction(item, jumpOutPoint.position);
                item.transform.position = hiddenItemPosition;
                item.transform.DOJump(jumpOutPoint.position, 2, 0, 0.6f, false).OnComplete(() =>
                {
                    OnHiddenItemJumpOver(item);
                });
                // Reparenting and sorting happen while the jump runs, so the item is drawn in
                // jumpOutArea's order during the flight.
                this.ChangeItemLayer(item);
            }
        }

        private void ChangeItemLayer(ItemDraggable item)
        {
            item.transform.SetParent(jumpOutArea.transform);
            jumpOutArea.SortInArea(item, jumpOutPoint.position);
        }

        private void OnHiddenItemJumpOver(ItemDraggable item)
        {
            // Repeats the handover once the jump ends, then makes the item active again after it
            // was InActive during the flight.
            hiddenArea.InterruptAction(item);
            jumpOutArea.ForceTriggerAction(item, jumpOutPoint.position);
            item.ToggleObject(ObjectState.Active);
        }
    }
}
