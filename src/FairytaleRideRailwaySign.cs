using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Railway barrier: a touch toggles the barrier and the signal lights together.
    /// </summary>
    public class FairytaleRideRailwaySign : SaveableObjectStatic
    {
        private bool isOpenSign;

        [SerializeField]
        private StreetSVGAnimator signAnimation;
        [SerializeField]
        private DPRaycastReceiver touchEvent;
        [SerializeField]
        private FairytaleRideRailwayLight railwayLight;
        [SerializeField]
        private FairytaleRideTrainTrack trainTrack;

        /// <summary>
        /// Id of the barrier sound now playing, or -1 when none has been started yet.
        /// </summary>
        private int soundId = -1;

        public bool IsSignOpen
        {
            get
            {
                return isOpenSign;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                touchEvent.OnTouchAndRelease += OnTouchAndRelease;
            }
        }

        private void OnDestroy()
        {
            touchEvent.OnTouchAndRelease -= OnTouchAndRelease;
        }

        public void SwitchSign()
        {
            isOpenSign = !isOpenSign;

            signAnimation.direction = isOpenSign;
            signAnimation.Restart();

            if (Application.isPlaying)
            {
                PlaySound(!isOpenSign ? "FairyTailRide_Train_Barrier_Down" : "FairyTailRide_Train_Barrier_Up");
            }
        }

        private void OnTouchAndRelease(DPRaycastHit touch)
        {
            // Opening is always allowed. Closing is refused while any train is within 10 units on
            // X, so the barrier never comes down onto a train; the barrier and lights stay in step.
            if (!isOpenSign || IsTrainNearSign() == false)
            {
                SwitchSign();
                railwayLight.SwitchSignalLight();
            }
        }

        private bool IsTrainNearSign()
        {
            for (int i = 0; i < trainTrack.LittleTains.Length; ++i)
            {
                Vector3 signPosition = transform.position;

                // Only the X distance counts, so a sign at x=50 blocks closing for any train with
                // x between 40 and 60.
                if (Mathf.Abs(signPosition.x - trainTrack.LittleTains[i].transform.position.x) < 10f)
                {
                    return true;
                }
            }

            return false;
        }

        private void PlaySound(string soundName)
        {
            // Stops the previous barrier sound so quick toggles do not overlap up and down sounds.
            if (soundId >= 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
            }

            soundId = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
        }
    }
}
