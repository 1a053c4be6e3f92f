/*
 * Runs a spell book that a tap opens or closes. Its animator plays forward or backward, and
 * OnBookStateChange tells the cauldron and flying book the new state. Opening lifts every tracked
 * non-animal item resting in a fly area onto the float parent and bobs it without end. Closing
 * returns each one to its saved parent, height and sorting. Dragging the book raises it to the
 * Dock sorting layer, and dropping it restores its sorting and tweens it home. Picking up a
 * floating item stops tracking it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DPCommon;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideSpellBook : SaveableObjectStatic, ICameraBlocker
    {
        [SerializeField]
        private FairytaleRideSpellBookEffect bookLoopEffect;
        [SerializeField]
        private ActionAreaAttach[] canFlyArea;
        [SerializeField]
        private DPTapChecker touchEvent;
        [SerializeField]
        private DPDrag2D drag2D;
        [SerializeField]
        private Transform floatParentTransform;

        [SerializeField]
        private StreetSVGAnimator openBookAnimation;
        [SerializeField]
        private StreetSVGAnimator readBookAnimation;

        private SortingGroup bookSortingGroup;
        /// <summary>
        /// Flipped on each tap.
        /// </summary>
        private bool isOpened = false;
        /// <summary>
        /// Captured in play-mode Initialize. The return tween runs only when it is set.
        /// </summary>
        private PositionData? defaultPosition;
        /// <summary>
        /// The return tween, killed by a new tap or drag so it does not fight the user.
        /// </summary>
        private Sequence movebackSequence;
        private float touchTime = 0;

        /// <summary>
        /// The Dock layer's value, used both as an index into SortingLayer.layers and as the
        /// floating items' layer value.
        /// </summary>
        private int maxLayer = 0;
        /// <summary>
        /// Zero means not captured yet. The first drag records the values, and Initialize resets
        /// them so the next drag records again.
        /// </summary>
        private int originalBookLayerId = 0;
        private int originalBookSorting = 0;

        public OnChange OnBookStateChange { get; private set; }

        private int cacheFingerId = -1;

        /// <summary>
        /// Non-animal, non-pet items that arrived in a fly area, whether floating or at rest.
        /// </summary>
        private List<ItemDraggable> itemList = new List<ItemDraggable>();

        public override void Initialize()
        {
            base.Initialize();
            originalBookLayerId = 0;
            originalBookSorting = 0;

            if (Application.isPlaying)
            {
                for (int i = 0; i < canFlyArea.Length; i++)
                {
                    canFlyArea[i].OnItemInPosition += OnItemInPosition;
                    canFlyArea[i].OnItemDetached += OnItemDetached;
                }

                // Created only in play mode. A new instance starts with no listeners.
                OnBookStateChange = new OnChange();

                touchEvent.OnTap += OnTap;
                defaultPosition = new PositionData(this.transform);
                // A layer's value is its position in the sorting layer list, which is why it can
                // index SortingLayer.layers.
                maxLayer = SortingLayer.GetLayerValueFromName("Dock");
                openBookAnimation.OnComplete.AddListener(OnOpenBookComplete);

                drag2D.OnDragStart += Drag2D_OnDragStart;
                drag2D.OnDragEnd += Drag2D_OnDragEnd;

                // Shows the opening animator and hides the reading one.
                ChangeBookSVG(true);

                bookSortingGroup = GetComponent<SortingGroup>();
            }

            // Runs outside play mode too, so the loop effect starts stopped.
            bookLoopEffect.StopEffect();
        }

        protected void OnDestroy()
        {
            for (int i = 0; i < canFlyArea.Length; i++)
            {
                canFlyArea[i].OnItemInPosition -= OnItemInPosition;
                canFlyArea[i].OnItemDetached -= OnItemDetached;
            }
            openBookAnimation.OnComplete.RemoveListener(OnOpenBookComplete);

            for (int i = 0; i < itemList.Count; i++)
            {
                // Completes each tracked item's tweens before removing the drag listener.
                itemList[i].transform.DOKill(true);
                itemList[i].OnItemDragStart -= OnItemDragStart;
            }

            itemList.Clear();

            touchEvent.OnTap -= OnTap;

            drag2D.OnDragStart -= Drag2D_OnDragStart;
            drag2D.OnDragEnd -= Drag2D_OnDragEnd;
        }



        private void OnTap(TapInfo touch)
        {
            transform.rotation = Quaternion.identity;
            cacheFingerId = touch.FingerID;

            // Halts any return tween, leaving the book where the tap found it.
            TryKillSequence();
            OnItemTap();
            LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Spellbook_Spells", transform);
        }

        private void Drag2D_OnDragStart(DPDrag drag)
        {
            TryKillSequence();

            if (originalBookLayerId == 0)
                originalBookLayerId = SortingLayer.layers[GetSortingLayerValue()].id;
            if (originalBookSorting == 0)
                originalBookSorting = GetOrderInLayer();

            // Order 98 on Dock keeps the dragged book below floating items, which sit at order 100
            // on the same layer.
            bookSortingGroup.sortingLayerID = SortingLayer.layers[maxLayer].id;
            bookSortingGroup.sortingOrder = 98;
        }

        private void Drag2D_OnDragEnd(DPDrag drag)
        {
            bookSortingGroup.sortingLayerID = originalBookLayerId;
            bookSortingGroup.sortingOrder = originalBookSorting;
            MoveBackToInitialPlace();
        }

        private void OnOpenBookComplete(StreetSVGAnimator SVGAnimation)
        {
            // The animator also completes after playing backward on close. This check limits the
            // switch to the reading animation and loop effect to completion after an opening.
            if(isOpened)
            {
                ChangeBookSVG(false);
                readBookAnimation.Restart();
                bookLoopEffect.PlayEffect();
            }
        }

        private void MoveBackToInitialPlace()
        {
            if (defaultPosition != null)
            {
                Vector3 position = defaultPosition.Value.position;
                movebackSequence = DOTween.Sequence();
                // A 0.5 second move from wherever the drag ended.
                movebackSequence.Append(transform.DOMove(position, 0.5f));
            }
        }

        private void OnItemPlacedBack(ItemDraggable item)
        {
            movebackSequence = null;
        }

        protected void TryKillSequence()
        {
            if (movebackSequence != null && movebackSequence.IsActive())
            {
                movebackSequence.Kill();
            }
        }

        protected void OnItemTap()
        {
            isOpened = !isOpened;
            // The opening animator is shown for both directions, because closing plays it
            // backward.
            ChangeBookSVG(true);
            if (isOpened)
            {
                OpenBook();
                openBookAnimation.direction = true;
                openBookAnimation.Restart();
                LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Spellbook_Open", transform);
            }
            else
            {
                CloseBook();
                openBookAnimation.direction = false;
                openBookAnimation.Restart();
                // The loop effect stops at once on closing and starts again only after an opening
                // completes.
                bookLoopEffect.StopEffect();
                LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Spellbook_Close", transform);
            }
        }

        private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            // Animals and pets never float.
            if (item is Animal || item is ItemPet)
            {
                return;
            }

            // Added even while the book is closed, so the item lifts at the next opening.
            itemList.Add(item);
            if (isOpened)
            {
                PlayFlyAnimation(item);
            }
        }
        private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            if (item is Animal || item is ItemPet)
            {
                return;
            }

            itemList.Remove(item);
        }

        private void OpenBook()
        {
            // Listeners hear of the opening before the items start rising.
            OnBookStateChange.Invoke(true);

            for (int i = 0; i < itemList.Count; i++)
            {
                PlayFlyAnimation(itemList[i]);
            }
        }

        private void CloseBook()
        {
            // Items with no saved data are skipped by FallOriginalPosition.
            OnBookStateChange.Invoke(false);

            for (int i = 0; i < itemList.Count; i++)
            {
                FallOriginalPosition(itemList[i]);
            }
        }

        private void PlayFlyAnimation(ItemDraggable item)
        {
            ItemsOriginalData data = new ItemsOriginalData();
            data.postion = item.transform.localPosition;
            data.orderValue = item.GetOrderInLayer();
            data.layerValue = item.GetSortingLayerValue();
            data.parent = item.transform.parent;
            // Saved per item and overwritten on each lift. It holds the local position, sorting
            // and parent from before the float.
            itemsOriginalPosition[item] = data;
            item.SetSortingLayerValueAndOrder(maxLayer, 100);

            // SetParent keeps the world position, so the rise starts from where the item rested.
            item.transform.SetParent(floatParentTransform);

            // Rises 1.5 to 5.5 local units over 0.5 to 2 seconds. For example, from y 0 with rolls
            // of 3 and 1, it reaches 3 after one second and then bobs.
            float heightTarget = item.transform.localPosition.y + Random.Range(1.5f, 5.5f);
            float time = Random.Range(0.5f, 2f);
            item.transform.DOLocalMoveY(heightTarget, time).OnComplete(() => PlayFloatAnimation(item));
            // Picking the item up ends its float.
            item.OnItemDragStart += OnItemDragStart;
        }

        private void PlayFloatAnimation(ItemDraggable item)
        {
            // Bobs between the top and an offset of -1 to 1.5, without end. For example, a top of
            // 3 with -0.5 yoyos between 3 and 2.5.
            float heightTarget = item.transform.localPosition.y + Random.Range(-1f, 1.5f);
            float time = Random.Range(1.5f, 3.5f);
            item.transform.DOLocalMoveY(heightTarget, time).SetLoops(-1, LoopType.Yoyo);
        }

        private void FallOriginalPosition(ItemDraggable item)
        {
            ItemsOriginalData data;
            if (itemsOriginalPosition.TryGetValue(item, out data))
            {
                // Back at rest, a later drag no longer takes it out of the float.
                item.OnItemDragStart -= OnItemDragStart;
                // Stops the endless bob before the fall.
                item.transform.DOKill();
                item.transform.SetParent(data.parent);
                // Only the height is tweened. x keeps its world value through both reparentings.
                item.transform.DOLocalMoveY(data.postion.y, 0.5f);
                item.SetSortingLayerValueAndOrder(data.layerValue, data.orderValue);
            }
        }

        private void OnItemDragStart(ItemDraggable item)
        {
            // A dragged floating item loses its tween, saved data and list entry, so closing the
            // book will not pull it back.
            item.OnItemDragStart -= OnItemDragStart;
            item.transform.DOKill();
            itemsOriginalPosition.Remove(item);
            itemList.Remove(item);
        }

        /// <summary>
        /// An entry is kept after the fall and replaced at the next lift.
        /// </summary>
        private Dictionary<ItemDraggable, ItemsOriginalData> itemsOriginalPosition = new Dictionary<ItemDraggable, ItemsOriginalData>();

        private void ChangeBookSVG(bool activeOpenSVG)
        {
            // Exactly one of the two book animators is visible.
            readBookAnimation.SvgRender.enabled = !activeOpenSVG;
            openBookAnimation.SvgRender.enabled = activeOpenSVG;
        }

        /// <summary>
        /// The state of an item from before it floated, restored when it falls.
        /// </summary>
        struct ItemsOriginalData
        {
            public Vector3 postion;
            public int orderValue;
            public int layerValue;
            public Transform parent;
        }
    }
}
