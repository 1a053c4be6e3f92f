/*
 * A ride seat slot that shows a safety belt for whatever is placed in it and reports each
 * placement to the machine. While the machine is operating, an occupied seat plays its effect and
 * gives its pet or animal a happy face. Stopping the ride, or removing the occupant, stops the
 * effect.
 */
using DRATEREX.Town.Mall;
using UnityEngine;
using System;

namespace DRATEREX.Town.Pets
{
    using DRATEREX.Town.Core;

    public class PetsParkMachineSeat : ActionAreaAttachSlot
    {
        [SerializeField] private GameObject safetyBelt;
        private Action InteractDelegate;
        private EffectController effect;
        private bool operating;


        public void Setup(Action interactCallback)
        {
            InteractDelegate = interactCallback;

            effect = this.GetComponentInChildren<EffectController>();

            ToggleSafetyBelt(false);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            ToggleSafetyBelt(true);
            
            // A pet placed while the ride is already running gets the effect at once.
            if (operating){
                ToggleEffect(true);    
            }

            // Notifies the machine, which starts only if every seat is taken.
            InteractDelegate();
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            // Runs before the base handler, so its occupancy check and face reset happen first.
            ToggleEffect(false);
            base.OnActionInterrupted(itemDraggable);
            ToggleSafetyBelt(false);
        }

        public void ResetRotation()
        {
            // The world rotation is zeroed so the seat stays level on a turning wheel.
            this.transform.eulerAngles = Vector3.zero;
        }

        public void ToggleOperation(bool on)
        {
            operating = on;
            this.ToggleEffect(on);
        }

        void ToggleSafetyBelt(bool on)
        {
            if (safetyBelt != null)
                safetyBelt.SetActive(on);
        }

        void ToggleEffect(bool on)
        {
            // Without an effect controller, faces are left unchanged as well.
            if (effect != null){
                var isSlotTaken = IsSlotTaken();
                if (isSlotTaken)
                {
                    ToggleSmile(on);
                }

                if (on && isSlotTaken){
                    this.effect.Play(0f);
                }else{
                    this.effect.Stop();
                }
            }
        }

        void ToggleSmile(bool on)
        {
            // The occupant may be an ItemPet or an Animal; any other type keeps its face.
            var pet = this.PossessedObjects[0] as ItemPet;
            if (pet != null){
                pet.PetVisual.SetFace(on ? ItemPetFaceType.Happy : ItemPetFaceType.Normal, 0f);
            }

            var animal = this.PossessedObjects[0] as Animal;
            if (animal != null){
                animal.AnimalVisual.SetFace(on ? AnimalFaceType.Happy : AnimalFaceType.Normal, 0f);
            }
        }
    }
}
