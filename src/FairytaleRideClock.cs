/*
 * Extends the town clock with a cuckoo bird that shows its opening animation, plays a sound, and
 * then swaps to its closing animation once the opening one has run its full length. A tap starts
 * this, and so does a poll every tenth of a second that catches the hour hand moving while the
 * minute hand sits at zero degrees. Taps that come while the bird is out are ignored until the
 * close begins.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideClock : TownClock
    {
        [SerializeField]
        private StreetSVGAnimator clockBirdOpen;
        [SerializeField]
        private StreetSVGAnimator clockBirdClose;
        [SerializeField]
        private Animation stringAnimation;
        [SerializeField]
        private DPTapChecker birdTap;

        /// <summary>
        /// True from the moment the bird opens until the close animation starts.
        /// </summary>
        private bool isPlaying = false;

        /// <summary>
        /// The hour hand's z angle, truncated to whole degrees, recorded at the last chime.
        /// </summary>
        private int lastHourAngle = 0;

        public override void Initialize()
        {
            base.Initialize();
            SwitchSVGState(true);
            if (Application.isPlaying)
            {
                birdTap.OnTap += BirdTap_OnTap;
                clockBirdOpen.OnFrameChange.AddListener(OnFrameChange);

                // Polling starts after one second. OnDestroy cancels it by the same method name.
                InvokeRepeating("CheckTime", 1f, 0.1f);
                lastHourAngle = (int)hourHand.transform.localEulerAngles.z;
            }
        }

        private void OnDestroy()
        {
            CancelInvoke("CheckTime");
            birdTap.OnTap -= BirdTap_OnTap;
            clockBirdOpen.OnFrameChange.RemoveListener(OnFrameChange);
        }

        private void CheckTime()
        {
            if (lastHourAngle != (int)hourHand.transform.localEulerAngles.z)
            {
                var minuteAngleValue = minuteHand.transform.localEulerAngles;
                // The angle is truncated before the modulo, so 0.6 counts as zero but 359.9
                // becomes 359 and does not. lastHourAngle changes only here, so a moved hour hand
                // waits until the minute hand reaches zero.
                if ((int)minuteAngleValue.z % 360 == 0)
                {
                    lastHourAngle = (int)hourHand.transform.localEulerAngles.z;
                    BirdTap_OnTap(null);
                }
            }
        }

        private void BirdTap_OnTap(TapInfo obj)
        {
            if (isPlaying)
                return;
            PlayClockBird();
        }

        private void PlayClockBird()
        {
            // The close is scheduled after the open animation's whole duration.
            var time = clockBirdOpen.Duration;
            SwitchSVGState(true);
            clockBirdOpen.Restart();
            LocalSceneManager.Instance.SoundPlayer.Play("General_Clock_Cuckoo", transform);

            InvokeHelper.Invoke(PlayBackTheClockBird, time);
            stringAnimation.Play();

            isPlaying = true;
        }

        private void PlayBackTheClockBird()
        {
            SwitchSVGState(false);
            clockBirdClose.Restart();
            isPlaying = false;
        }

        private void OnFrameChange(StreetSVGAnimator SVGAnimation, int index)
        {
            // Frame 10 of the open animation plays the cuckoo sound again, on top of the one
            // played when the bird starts.
            if (index == 10)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("General_Clock_Cuckoo", transform);
            }
        }

        private void SwitchSVGState(bool isOpen)
        {
            clockBirdOpen.SvgRender.enabled = isOpen;
            clockBirdClose.SvgRender.enabled = !isOpen;
        }
    }
}
