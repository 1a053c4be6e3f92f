/*
 * Drives a Ferris wheel machine that spins for a set time when started and can be turned by hand
 * while idle. PlayFunction sets a countdown and a target speed. Update counts down, stops the
 * machine when the countdown runs out, and eases the current speed toward the target, so the wheel
 * speeds up and then coasts to a halt. While not operating, a drag makes the wheel follow
 * dragReference and records the angle it moves each frame. On release the average of those steps
 * becomes a spin speed that then decays to zero.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class PetsParkFerrisWheel : PetsParkMachine
    {
        [Header("[Reference]")]
        [SerializeField] private Transform rotateTransform;
        [SerializeField] private Transform dragReference;
        [Header("[Rotate settings]")]
        [SerializeField] private float playDuration;
        [SerializeField] private float rotateSpeed;
        [SerializeField] private float rotateAcceleration;
        /// <summary>
        /// -1 means no running loop is held, and PlayFunction starts one only then.
        /// </summary>
        private int soundId = -1;

        private float stopCountdown;
        private float currentRotateSpeed;
        private float targetRotateSpeed;
        private Vector3 dragOffset;
        private DataStatistics dragSpeed;


        public override void Initialize()
        {
            base.Initialize();
            dragSpeed = new DataStatistics(5);
        }

        protected override void PlayFunction()
        {
            stopCountdown = playDuration;
            targetRotateSpeed = rotateSpeed;

            // The handle of this sound is not kept; only the running loop below is tracked and
            // stopped.
            LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_FerrisWheel_On", this.transform);

            if (soundId == -1){
                soundId = LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_FerrisWheel_Running", transform);
            }
        }

        protected override void StopFunction()
        {
            stopCountdown = 0;
            // Only the target drops to zero; Update then slows the wheel gradually instead of
            // stopping it at once.
            targetRotateSpeed = 0;

            if (soundId != -1){
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
                soundId = -1;
            }
        }

        protected override bool CanInteract()
        {
            // Unlike the base check, this ignores a held drag finger, so the button or the seats
            // can start the wheel mid-drag.
            return canInteract;
        }

        protected override void Update()
        {
            base.Update();

            if (operating)
            {
                if (stopCountdown > 0)
                {
                     stopCountdown -= Time.deltaTime;
                }
                else
                {
                    // Runs the base stop sequence, which calls StopFunction and re-enables the
                    // button.
                    ToggleOperation(false);
                }
            }

            // Rotation is skipped only when both speeds are zero. Example: rotateAcceleration 20
            // and deltaTime 0.02 change the speed by 0.4 per frame, so a wheel at 30 degrees per
            // second reaches 0 in 1.5 s.
            if (targetRotateSpeed != 0 || currentRotateSpeed != targetRotateSpeed)
            {
                currentRotateSpeed = Mathf.MoveTowards(currentRotateSpeed, targetRotateSpeed, rotateAcceleration * Time.deltaTime);
                Rotate();
            }
        }

        private void Rotate()
        {
            rotateTransform.Rotate(0,0, currentRotateSpeed * Time.deltaTime);
            // Seats are reset after each turn so they stay upright.
            for (int i = 0; i < seats.Length; i++)
            {
                seats[i].ResetRotation();
            }
        }

        protected override void OnDragStart()
        {
            if (operating == false){
                // The offset keeps the wheel at its current angle when the drag starts, instead of
                // snapping it to dragReference.
                dragOffset = this.rotateTransform.localEulerAngles - dragReference.localEulerAngles;
                dragSpeed.Clear();
                // Zeroing the speed stops any remaining coast from fighting the hand.
                currentRotateSpeed = 0;
            }
        }

        protected override void OnDragging()
        {
            if (operating == false){
                // Euler angles wrap at 360, so this raw difference can be close to ±360; for
                // example, going from 359 to 1 gives -358, which the sample below stores as 2.
                var deltaAngle = (dragReference.localEulerAngles + dragOffset) - rotateTransform.localEulerAngles;
                rotateTransform.localEulerAngles += deltaAngle;

                // Each sample is degrees moved this frame, wrapped to -180..180.
                dragSpeed.Append(Mathf.DeltaAngle(0f, deltaAngle.z));
                Rotate();
            }
        }

        protected override void OnDragEnd()
        {
            if (operating == false){
                var maxSpeed = Mathf.Abs(rotateSpeed);
                // The average in degrees per frame, divided by the current frame time, gives
                // degrees per second: 0.5 at deltaTime 0.02 is 25, then clamped to ±|rotateSpeed|.
                // The target is zero while idle, so Update slows the wheel to rest.
                currentRotateSpeed = Mathf.Clamp(dragSpeed.Average() / Time.deltaTime, -maxSpeed, maxSpeed);
            }
        }
    }
}
