/*
 * Restarts a toy animation each time the player touches and releases the bookcase. The handler is
 * hooked up to a raycast receiver during initialization and removed on destroy.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideBookcase : SaveableObjectStatic
    {
        [SerializeField]
        private DPRaycastReceiver touchEvent;
        [SerializeField]
        private StreetSVGAnimator littleToyAnimation;

        public override void Initialize()
        {
            base.Initialize();

            // Input is hooked only in play mode, so initializing in the editor adds no handler.
            if (Application.isPlaying)
            {
                touchEvent.OnTouchAndRelease += OnTouchAndRelease;
            }
        }

        private void OnDestroy()
        {
            touchEvent.OnTouchAndRelease -= OnTouchAndRelease;
        }

        private void OnTouchAndRelease(DPRaycastHit touch)
        {
            littleToyAnimation.Restart();
        }
    }
}
