/*
 * Drives a monitor that reacts to the lift bed. When an item is positioned on the bed, it shows a
 * picture chosen by the item's type, plays every listed SVG animator and spins a circle. When an
 * item leaves, it hides both pictures and pauses the animators and the spin.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterScreen : ObjectInitializer
    {
        [SerializeField]
        private FirstAidCenterLiftBed bedSlot;
        [SerializeField]
        private GameObject animalPic;
        [SerializeField]
        private GameObject petPic;
        [SerializeField]
        private Transform circlePivot;
        [SerializeField]
        private List<StreetSVGAnimator> animatorList;

        private Tweener circleTween;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing before adding keeps one subscription per event if Initialize runs
                // again.
                bedSlot.OnItemInPosition -= OnItemInBed;
                bedSlot.OnItemInPosition += OnItemInBed;
                bedSlot.OnItemDetached -= OnItemLeaveBed;
                bedSlot.OnItemDetached += OnItemLeaveBed;
            }
        }

        private void OnItemInBed(ActionAreaAttach area, ItemDraggable item)
        {
            // An Animal shows animalPic, and a wild animal or pet shows petPic. Any other item
            // leaves the pictures as they were, yet still starts the animators and the spin.
            if (item is Animal)
            {
                this.ShowPic(true, true);
            }
            else if (item is Holiday.ItemWildAnimal || item is Mall.ItemPet)
            {
                this.ShowPic(true, false);
            }
            this.ToggleAnimator(true);
            this.ToggleCirclePivot(true);
        }

        private void OnItemLeaveBed(ActionAreaAttach area, ItemDraggable item)
        {
            this.ShowPic(false, false);
            this.ToggleAnimator(false);
            this.ToggleCirclePivot(false);
        }

        private void ShowPic(bool isShow, bool isAnimal)
        {
            // At most one picture is active; isShow false hides both.
            animalPic.SetActive(isShow && isAnimal);
            petPic.SetActive(isShow == true && !isAnimal);
        }

        private void ToggleAnimator(bool isEnable)
        {
            foreach (var animator in animatorList)
            {
                if (isEnable == true)
                {
                    animator.Play();
                }
                else
                {
                    animator.Pause();
                }
            }
        }

        private void ToggleCirclePivot(bool isEnable)
        {
            if (isEnable == true)
            {
                // The spin tween is built once: a relative -360 degree turn every 2.5 s, linear
                // and looping forever. Later calls only resume or pause it.
                if (circleTween == null)
                {
                    circleTween = circlePivot.DOLocalRotate(new Vector3(0, 0, -360), 2.5f, RotateMode.LocalAxisAdd);
                    circleTween.SetEase(Ease.Linear);
                    circleTween.SetLoops(-1);
                }
                else
                {
                    circleTween.Play();
                }
            }
            else
            {
                if (circleTween != null)
                {
                    circleTween.Pause();
                }
            }
        }
    }
}
