/*
 * Rope head of a transfusion set. When released over a treatment slot, it glides to the slot's
 * attach point and starts a drip effect; otherwise it glides back to where it started. The effect
 * stops when the head is picked up, when the bottle is dragged, or when the treated item starts
 * being dragged. The same check runs at scene initialization, so a head restored over a patient
 * resumes treatment.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using DPCommon;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterTransfuseBottleHead : FirstAidCenterRopeHead
    {
        [SerializeField]
        private EffectController effect;
        [SerializeField]
        private DPDrag2D bottle;

        private Tweener moveTween;
        private Vector3 startLocalPosition;
        /// <summary>
        /// Item whose drag start is watched; the handler is removed on touch, on that item's own
        /// drag and on destroy.
        /// </summary>
        private ItemDraggable treatedItem;

        private void OnDestroy()
        {
            if (moveTween != null)
            {
                moveTween.Kill();
            }
            bottle.OnDragStart -= HandleOnBottleDragStart;
            if (treatedItem != null)
                treatedItem.OnItemDragStart -= OnItemDragStart;
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // A fixed tint is given to the effect once at start.
                effect.SetColor(new Color32(143, 232, 239, 255));
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;

                bottle.OnDragStart -= HandleOnBottleDragStart;
                bottle.OnDragStart += HandleOnBottleDragStart;
                // Home position captured in local space; used when a release finds no treatment
                // slot.
                startLocalPosition = transform.localPosition;
            }
        }

        private void HandleOnBottleDragStart(DPDrag drag)
        {
            ToggleEffect(false);
        }

        private void OnSceneInited()
        {
            CheckTreatmentArea();
        }

        public override void OnTouch(DPRaycastHit hit)
        {
            base.OnTouch(hit);
            // Stops watching the previous patient before the head is moved elsewhere.
            if (treatedItem != null)
                treatedItem.OnItemDragStart -= OnItemDragStart;
            ToggleEffect(false);
            if (moveTween != null)
            {
                moveTween.Kill();
            }
            // Also kills the return tween, which is not kept in moveTween.
            transform.DOKill();
        }

        public override void OnRelease(DPTouch touch)
        {
            base.OnRelease(touch);
            CheckTreatmentArea();
        }

        private void CheckTreatmentArea()
        {
            List<ActionArea> areaList;
            // The first hit area that is an ActionAreaForTreatment and a slot is used; the rest
            // are ignored.
            if (SortedRaycaster.RaycastForwardUnsorted<ActionArea>(transform.position, -1, out areaList))
            {
                foreach (var area in areaList)
                {
                    if (area is ActionAreaForTreatment)
                    {
                        var treatArea = (ActionAreaForTreatment)area;
                        if (treatArea.IsSlot == true)
                        {
                            // targetPosition is an inherited member, set here to the slot's attach
                            // point.
                            targetPosition = treatArea.AttachPoint.position;
                            float time = ItemTweener.GetMoveTime(transform.position, targetPosition);
                            moveTween = transform.DOMove(targetPosition, time).OnComplete(() =>
                            {
                                OnMoveToTreatmentArea(treatArea);
                            });
                            return;
                        }
                    }
                }
            }
            // No treatment slot under the head: return home over 0.5 s.
            transform.DOLocalMove(startLocalPosition, 0.5f);
        }

        private void OnMoveToTreatmentArea(ActionAreaForTreatment treatArea)
        {
            ToggleEffect(true);
            treatedItem = treatArea.Parent;
            // Watches the area's Parent item so that moving the patient ends the effect.
            treatArea.Parent.OnItemDragStart += OnItemDragStart;
        }

        private void OnItemDragStart(ItemDraggable item)
        {
            // One-shot handler: it unsubscribes itself on the first drag.
            item.OnItemDragStart -= OnItemDragStart;
            ToggleEffect(false);
        }

        private void ToggleEffect(bool on)
        {
            // The effect is optional; when it is null, toggling does nothing.
            if (effect != null)
            {
                effect.gameObject.SetActive(on);
                if (on == true)
                {
                    effect.Play(0);
                }
                else
                {
                    effect.Stop();
                }
            }
        }
    }
}
