/*
 * Makes a poster blink its eyes when touched. Initialization shows the blink render, and each
 * touch re-shows it and restarts the blink animation.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRidePoster : SaveableObjectStatic
    {
        [SerializeField]
        private DPRaycastReceiver touchEvent;
        [SerializeField]
        private StreetSVGAnimator blinkEyeAnimation;

        public override void Initialize()
        {
            base.Initialize();

            ChangeSVGState(AnimationStateEnum.BlinkEye);

            if (Application.isPlaying)
            {
                touchEvent.OnTouch += TouchEvent_OnTouch;
            }
        }

        private void OnDestroy()
        {
            touchEvent.OnTouch -= TouchEvent_OnTouch;
        }

        private void TouchEvent_OnTouch(DPRaycastHit touch)
        {
            ChangeSVGState(AnimationStateEnum.BlinkEye);
            blinkEyeAnimation.Restart();
        }

        private void ChangeSVGState(AnimationStateEnum state)
        {
            // The render is visible only for the BlinkEye state, the enum's single value, so every
            // call in this class enables it.
            blinkEyeAnimation.SvgRender.enabled = state == AnimationStateEnum.BlinkEye;
        }

        private enum AnimationStateEnum
        {
            BlinkEye
        }
    }
}
