/*
 * Simulates a slingshot cabin that is pulled to its bottom point, either by a two-second tween on
 * play or by a finger drag. Once released, it oscillates about the midpoint of bottomPoint and
 * topPoint with a shrinking amplitude. StartPlay derives the direction, progress and amplitude
 * from where the cabin is released. Update then moves the cabin, tilts the columns and reverses at
 * each end until the amplitude drops below stopDamping. The cabin then eases back to the middle
 * and operation ends. The tension sound is tracked by a single id, so only one plays at a time.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsParkSlingShot : PetsParkMachine
    {
        [Header("[Cabin settings]")]
        [SerializeField]
        private Transform cabin;
        [SerializeField]
        private AnimationCurve curve;
        [SerializeField]
        private Transform bottomPoint;
        [SerializeField]
        private Transform topPoint;
        [SerializeField]
        private float period;
        [SerializeField]
        private float damping;
        [Tooltip("Stop the bouncing when the movement is lower than this degree(0, 1)")]
        [SerializeField]
        private float stopDamping;
        [Header("Column settings")]
        [SerializeField]
        private Transform[] columns;
        [SerializeField]
        private float columnMaxTiltAngle = 10;

        private float lerp;
        private float currentDamping;
        /// <summary>
        /// Midpoint between bottom and top. With bottom 0 and top 4 it is 2, and heightOffset is
        /// also 2, so an amplitude of 1 spans the full 0..4 range.
        /// </summary>
        private float middleHeight;
        private float heightOffset;
        /// <summary>
        /// Sign applied to lerp's advance: +1 moves it toward 1 and -1 toward 0.
        /// </summary>
        private float direction = 1;
        private Vector3 tempPosition;
        private bool playing;
        private float dragOffset;

        /// <summary>
        /// -1 means no tension sound is tracked; any other value is the id returned by Play.
        /// </summary>
        private int soundId = -1;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                PetsParkJoint[] joints = GetComponentsInChildren<PetsParkJoint>();
                foreach (PetsParkJoint joint in joints)
                {
                    joint.ToggleFunction(true);
                }
                middleHeight = (bottomPoint.position.y + topPoint.position.y) / 2f;
                heightOffset = topPoint.position.y - middleHeight;
                // Keeps the cabin's x and z; later steps overwrite only y.
                tempPosition = cabin.position;
            }
        }

        #region Play
        protected override void PlayFunction()
        {
            canInteract = false;
            MoveToBottomPoint();
        }

        protected override void StopFunction()
        {
            canInteract = true;
        }

        #region Action
        private void MoveToBottomPoint()
        {
            PlayTensionSound();
            cabin.DOMove(bottomPoint.position, 2).OnComplete(() =>
            {
                StopTensionSound();
                StartPlay();
            });
        }

        private void StartPlay()
        {
            CalculateMovementByCarbinPosition();
            playing = true;
            canInteract = false;
            PlaySwingSound();
        }

        private void CalculateMovementByCarbinPosition()
        {
            // Released below the middle, the cabin starts at lerp 0 moving up; otherwise it starts
            // at 1 moving down. The amplitude is the distance from the middle divided by
            // heightOffset: released at 0.5 with a middle of 2 and an offset of 2, it is 0.75.
            direction = cabin.position.y < middleHeight ? 1 : -1;
            lerp = cabin.position.y < middleHeight ? 0 : 1;
            currentDamping = Mathf.Abs(cabin.position.y - middleHeight) / heightOffset;
        }
        #endregion
        #endregion

        #region Update and kill tween
        protected override void Update()
        {
            base.Update();

            if (playing)
            {
                UpdateCabin();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            cabin.DOKill(false);
        }
        #endregion

        #region Cabin
        private void UpdateCabin()
        {
            // Height runs between the middle minus and plus the damped offset, so the swing
            // narrows as currentDamping decays.
            tempPosition.y = Mathf.Lerp(middleHeight - heightOffset * currentDamping, middleHeight + heightOffset * currentDamping, curve.Evaluate(lerp));
            cabin.position = tempPosition;

            lerp += Time.deltaTime * direction / period;

            // Each frame removes (1 - damping) * deltaTime of the current amplitude; damping 0.8
            // at 60 fps removes about 0.33% per frame.
            currentDamping = Mathf.Lerp(currentDamping, 0f, (1 - damping)* Time.deltaTime);

            SetColumnTiltDegree(lerp);

            // The swing reverses once lerp passes either end; ToggleDiraction clamps lerp back
            // into 0..1.
            if (direction > 0 && lerp > 1 || direction < 0 && lerp < 0)
            {
                ToggleDiraction();
            }
        }

        private void ToggleDiraction()
        {
            // Below the threshold the cabin stops instead of swinging again; otherwise a new swing
            // sound plays, using the amplitude as its volume.
            if (currentDamping < stopDamping)
            {
                StopPlaying();
            }
            else
            {
                PlaySwingSound();
            }

            lerp = Mathf.Clamp01(lerp);
            direction *= -1f;
        }

        private void PlaySwingSound()
        {
            string soundName = "AmusementPark_Slingshot_Swinging_" + (direction > 0 ? "01" : "02");
            int sound = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
            LocalSceneManager.Instance.SoundPlayer.SetVolume(sound, currentDamping);
        }

        private void StopPlaying()
        {
            playing = false;
            MoveToMiddlePoint();
        }

        private void MoveToMiddlePoint()
        {
            // Only y is tweened back to the middle; x and z stay as cached.
            tempPosition.y = middleHeight;
            cabin.DOMove(tempPosition, 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                ToggleOperation(false);
            });
        }
        #endregion

        #region Sound
        private void PlayTensionSound()
        {
            // While a tension sound is tracked, Play is not called again, so a drag after the play
            // tween does not layer a second one.
            if (soundId == -1)
            {
                soundId = LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_Slingshot_Tension", transform);
            }
        }

        private void StopTensionSound()
        {
            if (soundId != -1)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
                soundId = -1;
            }
        }
        #endregion

        #region Dragging
        protected override void OnDragStart()
        {
            // The offset keeps the grab point under the finger, so the cabin does not jump to the
            // finger's y.
            dragOffset = GetFingerPosition().y - cabin.position.y;
            PlayTensionSound();
        }

        protected override void OnDragging()
        {
            tempPosition.y = GetFingerPosition().y - dragOffset;
            // The dragged cabin is held between the bottom and top points.
            tempPosition.y = Mathf.Clamp(tempPosition.y, bottomPoint.position.y, topPoint.position.y);
            cabin.position = tempPosition;
        }

        protected override void OnDragEnd()
        {
            ToggleTouchInteract(false);
            TogglePetsHappy(true);
            StopTensionSound();
            StartPlay();
        }

        #region Column tilting
        private void SetColumnTiltDegree(float progress)
        {
            Vector3 eulerAngle;
            // The target tilt grows with progress and amplitude: progress 0.5, amplitude 0.6 and a
            // max of 10 give 3 degrees. The columns approach it at 20 degrees per second.
            float degree = Mathf.Lerp(0, columnMaxTiltAngle, progress * currentDamping);

            for (int i = 0; i < columns.Length; i++)
            {
                eulerAngle = columns[i].localEulerAngles;
                eulerAngle.z = Mathf.MoveTowards(eulerAngle.z, degree, 20 * Time.deltaTime);
                columns[i].localEulerAngles = eulerAngle;
            }
        }
        #endregion
        #endregion
    }
}
