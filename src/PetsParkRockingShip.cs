/*
 * Rocks a ship back and forth with growing swings, started either by the machine's play call or by
 * dragging the ship and releasing it. Update moves currentAngle from startAngle to targetAngle
 * along moveCurve over rotatePeriod seconds. At the end of each swing, ToggleDirection picks the
 * next target on the other side. While play time remains, the swing grows by rotateAngleStep up to
 * maxRotateAngle; afterwards the mode becomes ToMidden, each swing shrinks, and a zero target ends
 * operation.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class PetsParkRockingShip : PetsParkMachine
    {
        [Header("[Animation settings]")]
        [SerializeField]
        private float playDuration;
        [SerializeField]
        private Transform rotateTransform;
        [SerializeField]
        private AnimationCurve moveCurve;
        [SerializeField]
        private float maxRotateAngle;
        [SerializeField]
        private float rotateAngleStep;
        [SerializeField]
        private float rotatePeriod;

        /// <summary>
        /// Seconds of play left. Once it runs out while operating, Update switches to ToMidden so
        /// the swings decay.
        /// </summary>
        private float stopCountdown = 0;
        private float currentAngle = 0;
        private float startAngle = 0;
        private float targetAngle = 0;
        /// <summary>
        /// Progress through the current swing from 0 to 1; advanced by deltaTime / rotatePeriod and
        /// reset by ToggleDirection.
        /// </summary>
        private float lerp = 0;
        private Vector3 startDragPosition;

        private MoveType moveType = MoveType.ToMidden;

        private enum MoveType
        {
            ToLeft, ToMidden, ToRight
        }

        /// <summary>
        /// Resets the countdown and flips the mode. From rest (ToMidden) it sets ToRight and starts
        /// a swing at once: with step 5 and max 30, the first target is -5, then 10, -15, and so
        /// on.
        /// </summary>
        protected override void PlayFunction()
        {
            stopCountdown = playDuration;
            if (moveType == MoveType.ToLeft)
            {
                moveType = MoveType.ToRight;
            }
            else if (moveType == MoveType.ToRight)
            {
                moveType = MoveType.ToLeft;
            }
            else
            {
                moveType = MoveType.ToRight;
                ToggleDirection();
            }
            LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_RockingBoat_On", transform);
            canInteract = false;
        }

        protected override void StopFunction()
        {
            stopCountdown = 0;
            canInteract = true;
        }

        #region Directions
        private void ToggleDirection()
        {
            PlayRockingSound();

            startAngle = currentAngle;

            if (moveType == MoveType.ToLeft)
            {
                // The swing grows by one step per swing up to the cap. With step 5 and max 30, a
                // previous target of -25 gives 30, and later targets stay at 30.
                targetAngle = Mathf.MoveTowards(Mathf.Abs(targetAngle), maxRotateAngle, rotateAngleStep);
                moveType = MoveType.ToRight;
            }
            else if (moveType == MoveType.ToRight)
            {
                targetAngle = -Mathf.MoveTowards(Mathf.Abs(targetAngle), maxRotateAngle, rotateAngleStep);
                moveType = MoveType.ToLeft;
            }
            else
            {
                // In ToMidden the target flips sign and shrinks by one step: with step 5, a target
                // of 20 gives -15, then 10, -5 and 0. The next call made with a zero target stops
                // operation.
                if (targetAngle == 0)
                {
                    ToggleOperation(false);
                }
                targetAngle = -Mathf.MoveTowards(targetAngle, 0, rotateAngleStep);
            }

            lerp = 0;
        }
        #endregion

        #region Update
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
                    if (moveType != MoveType.ToMidden)
                    {
                        moveType = MoveType.ToMidden;
                    }
                }
            }

            // Runs while there is a target or the ship has not reached it. The angle is sampled
            // before lerp advances, so the frame after lerp passes 1 draws the swing's end and
            // then starts the next swing.
            if (targetAngle != 0 || currentAngle != targetAngle)
            {
                currentAngle = Mathf.Lerp(startAngle, targetAngle, moveCurve.Evaluate(lerp));
                rotateTransform.localEulerAngles = new Vector3(0, 0, currentAngle);
                if (lerp < 1)
                {
                    lerp += Time.deltaTime / rotatePeriod;
                }
                else
                {
                    ToggleDirection();
                }
            }
        }
        #endregion

        #region Play sound
        private void PlayRockingSound()
        {
            // The sound variant depends on the side the ship leans to when the swing starts.
            // Volume is the lean as a fraction of the maximum, so 15 of 30 gives 0.5.
            string soundName = "AmusementPark_RockingBoat_Running_" + (currentAngle > 0 ? "01" : "02");
            int sound = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
            LocalSceneManager.Instance.SoundPlayer.SetVolume(sound, Mathf.Abs(currentAngle) / maxRotateAngle);
        }
        #endregion

        #region Dragging
        protected override void OnDragStart()
        {
            startDragPosition = GetFingerPosition();
        }

        protected override void OnDragging()
        {
            // Finger travel of 12 units either way maps to the full angle; 6 units to the right
            // with a max of 30 gives 15 degrees.
            float angle = Mathf.Clamp((GetFingerPosition().x - startDragPosition.x) / 12f, -1f, 1f) * maxRotateAngle;
            rotateTransform.localEulerAngles = new Vector3(0, 0, angle);
        }

        protected override void OnDragEnd()
        {
            // localEulerAngles.z comes back in 0..360, so values over 180 are mapped to negatives;
            // 345 becomes -15.
            currentAngle = rotateTransform.localEulerAngles.z;
            if (currentAngle > 180)
                currentAngle -= 360;
            // Nudged so that currentAngle and targetAngle are never both zero, which Update would
            // treat as rest.
            if (currentAngle == 0)
                currentAngle = 0.1f;
            // The release angle becomes the base that ToggleDirection grows or shrinks from.
            targetAngle = currentAngle;

            ToggleTouchInteract(false);
            TogglePetsHappy(true);
            ToggleDirection();
            LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_RockingBoat_On", transform);
            canInteract = false;
        }
        #endregion
    }
}
