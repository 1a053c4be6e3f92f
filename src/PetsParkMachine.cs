/*
 * Base for park rides that are started by a lever button or by filled seats, and that a touch on
 * the machine can drag. Initialize, in play mode only, wires the child button's touch and drag
 * callbacks and registers a seat callback on owned areas that are seats. ToggleOperation is the
 * single switch: it updates the seats' faces and effects, toggles the button, and calls the
 * subclass's PlayFunction or StopFunction. A drag is tied to one finger id from its first touch
 * until that finger lifts, with OnDragStart, OnDragging each frame and OnDragEnd as subclass
 * hooks.
 */
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    using DRATEREX.Town.Core;

    public abstract class PetsParkMachine : SaveableObjectStatic
    {
        protected bool canInteract = true;

        private PetsParkMachineButton button;
        protected PetsParkMachineSeat[] seats;
        protected bool operating;
        private int? fingerId;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                this.button = this.GetComponentInChildren<PetsParkMachineButton>();
                if (this.button != null){
                    this.button.Setup(this.HandleOnTouch, this.HandleOnDrag);
                    this.button.ToggleEnable(true);
                }

                // Seats holds all child seats, but only owned areas that are seats get the
                // callback.
                this.seats = GetComponentsInChildren<PetsParkMachineSeat>();
                foreach (var area in this.ownedAreas)
                {
                    if (area is PetsParkMachineSeat){
                        (area as PetsParkMachineSeat).Setup(this.OnSeatInteract);
                    }
                }
            }
        }

        protected void ToggleOperation(bool on)
        {
            // On start the button is disabled before PlayFunction runs; on stop StopFunction runs
            // before the button is re-enabled.
            this.operating = on;
            if (on){
                TogglePetsHappy(true);
                ToggleTouchInteract(false);
                PlayFunction();
            }else{
                TogglePetsHappy(false);
                StopFunction();
                ToggleTouchInteract(true);
            }
        }

        protected void TogglePetsHappy(bool on)
        {
            for (int i = 0; i < seats.Length; i++){
                seats[i].ToggleOperation(on);
            }
        }

        protected void ToggleTouchInteract(bool enable)
        {
            this.button.ToggleEnable(enable);
        }

        protected virtual void Update()
        {
            this.UpdateDrag();
        }

        virtual protected void OnDestroy()
        {
            // Removes the global touch-up handler in case the machine is destroyed mid-drag.
            DPInput.Instance.OnTouchUp -= this.HandleOnTouchUp;
        }

        protected abstract void PlayFunction();
        protected abstract void StopFunction();

        virtual protected bool CanInteract()
        {
            // No start is allowed while a drag finger is held.
            return this.canInteract && !fingerId.HasValue;
        }

        void HandleOnTouch()
        {
            if (this.CanInteract()){
                ToggleOperation(true);
            }
        }

        void OnSeatInteract()
        {
            if (this.CanInteract()){
                var seatsReady = true;
                // The ride starts only when every seat is occupied; a single empty seat is enough
                // to keep it waiting.
                for (int i = 0; i < seats.Length; i++){
                    if (!seats[i].IsSlotTaken()){
                        seatsReady = false;
                        break;
                    }
                }

                if (seatsReady){
                    ToggleOperation(true);
                }
            }
        }

        void HandleOnDrag(DPRaycastHit hit)
        {
            // Further drag touches are ignored until the first finger lifts.
            if (!fingerId.HasValue){
                this.fingerId = hit.touch.fingerId;
                // Touch-up is listened to globally, since the finger can be lifted away from the
                // machine.
                DPInput.Instance.OnTouchUp += HandleOnTouchUp;
                this.OnDragStart();
            }
        }

        void UpdateDrag()
        {
            if (fingerId.HasValue)
            {
                this.OnDragging();
            }
        }

        void HandleOnTouchUp(DPTouch touch)
        {
            // Lifts by other fingers are ignored.
            if (fingerId.HasValue && fingerId.Value == touch.fingerId)
            {
                // The handler is removed before OnDragEnd and fingerId is cleared only after it,
                // so OnDragEnd can still read the finger.
                DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
                this.OnDragEnd();
                fingerId = null;
            }
        }

        protected Vector3 GetFingerPosition()
        {
            // Requires a held finger; if fingerId is null, .Value throws
            // InvalidOperationException.
            return Camera.main.ScreenToWorldPoint(DPInput.GetTouch(fingerId.Value).touchPosition);
        }

        protected virtual void OnDragStart()
        {

        }

        protected virtual void OnDragging()
        {

        }

        protected virtual void OnDragEnd()
        {

        }
    }
}
