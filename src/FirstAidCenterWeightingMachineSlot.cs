/*
 * Turns a scale slot into a weighing display. Positioning an item sums weights for it and for
 * everything held in its saveable areas. The platform moves down 0.1 per unit from the Y it had at
 * initialization, and the pointer rotates to the angle for that weight. Interrupting the action
 * returns both to rest. Old tweens on both transforms are killed before new ones start.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterWeightingMachineSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        private Transform pointer;
        
        /// <summary>
        /// World Y at Initialize; every move is measured from it, so repeated weighings do not
        /// stack.
        /// </summary>
        private float originalY;
        /// <summary>
        /// Pointer angles indexed by weight 0 to 4; 320.5 and 289 equal -39.5 and -71 degrees.
        /// </summary>
        private List<float> angleList = new List<float>()
        {
            70,
            37.5f,
            0,
            320.5f,
            289
        };

        protected override void OnDestroy()
        {
            base.OnDestroy();
            TryToKillTweens();
        }

        public override void Initialize()
        {
            base.Initialize();
            originalY = this.transform.position.y;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            int weight = GetTotalWeight(itemDraggable);
            // Weights above 4 are clamped. For example, an adult animal (3) holding a big item (2)
            // gives 5, read as 4: the platform moves 0.4 lower and the pointer goes to 289.
            if (weight >= angleList.Count)
            {
                weight = angleList.Count - 1;
            }
            TryToKillTweens();
            transform.DOMoveY(originalY - 0.1f * weight, 0.5f);
            pointer.DOLocalRotate(new Vector3(0,0, angleList[weight]), 0.5f);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            TryToKillTweens();
            transform.DOMoveY(originalY, 0.5f);
            // Rest is angle 0 in the list, the same as weight 0.
            pointer.DOLocalRotate(new Vector3(0, 0, angleList[0]), 0.5f);
        }

        private int GetTotalWeight(ItemDraggable item)
        {
            int weight = GetItemWeight(item);
            // Children are collected recursively, so items held by held items count too; children
            // that are not ItemDraggable add nothing.
            var childItems = GetAllChildItems(item);
            foreach (var childItem in childItems)
            {
                if (childItem is ItemDraggable)
                {
                    weight += GetItemWeight(childItem as ItemDraggable);
                }
            }
            return weight;
        }

        private int GetItemWeight(ItemDraggable item)
        {
            int weight = 0;
            // Sizes outside these four cases weigh 0; a child animal counts 2 and an adult animal
            // 3.
            switch (item.Size)
            {
                case ItemDraggableSize.Animal:
                    var animal = item as Animal;
                    if (animal.AnimalVisual.IsChild)
                    {
                        weight = 2;
                    }
                    else
                    {
                        weight = 3;
                    }
                    break;
                case ItemDraggableSize.ItemSmall:
                    weight = 1;
                    break;
                case ItemDraggableSize.ItemBig:
                    weight = 2;
                    break;
                case ItemDraggableSize.ItemHuge:
                    weight = 4;
                    break;
            }
            return weight;
        }

        private List<SaveableObject> GetAllChildItems(SaveableObject item)
        {
            List<SaveableObject> childItems = new List<SaveableObject>();
            var areaList = item.GetSaveableAreas();
            foreach (var area in areaList)
            {
                if (area.PossessedObjects.Count > 0)
                {
                    childItems.AddRange(area.PossessedObjects);
                    foreach (var childItem in area.PossessedObjects)
                    {
                        childItems.AddRange(GetAllChildItems(childItem));
                    }
                }
            }
            return childItems;
        }

        private void TryToKillTweens()
        {
            transform.DOKill();
            pointer.DOKill();
        }
    }
}
