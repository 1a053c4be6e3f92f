/*
 * Runs a door that opens and closes on touch, playing its animation and a sound, swapping which of
 * two colliders is active, and showing or hiding the action area behind it. When the scene
 * finishes initializing, the serialized isOpen value is applied at once with no animation or
 * sound. After that, touches play the animation. When the closing animation finishes, the area is
 * hidden.
 */
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class ActionAreaWithDoor : ActionAreaAttach
    {
        [SerializeField] private StreetSVGAnimator doorAnimator;

        [SerializeField] private bool isOpen;

        [SerializeField] private GameObject openedCollider;
        [SerializeField] private GameObject closedCollider;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing before adding keeps repeated Initialize calls from registering the
                // handlers twice.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;

                doorAnimator.OnComplete.RemoveListener(OnDoorAnimatorEnd);
                doorAnimator.OnComplete.AddListener(OnDoorAnimatorEnd);
            }
        }

        private void OnSceneInited()
        {
            Toggle(isOpen, true);
        }

        public void OnTouch()
        {
            Toggle(!isOpen, false);
        }

        public void Toggle(bool _isOpen, bool isImmediately)
        {
            if(isImmediately)
            {
                // The immediate path hides a closed area outright, since there is no closing
                // animation to wait for.
                ToggleArea(_isOpen ? ObjectState.Active : ObjectState.InActiveAndHiding);
                doorAnimator.direction = !_isOpen;
                doorAnimator.ResetFrame();
            }
            else 
            {
                // Ignores a request for the current state, and any request made while the door is
                // still animating, so isOpen cannot flip mid-motion.
                if(isOpen == _isOpen || doorAnimator.isPlaying)
                {
                    return;
                }
                // On an animated close the area stays showing; OnDoorAnimatorEnd hides it once the
                // close animation ends.
                ToggleArea(_isOpen ? ObjectState.Active : ObjectState.InActiveAndShowing);
                doorAnimator.direction = _isOpen;
                doorAnimator.Restart();
            }

            // Both paths store the new state and swap the colliders, so the active collider always
            // matches isOpen.
            isOpen = _isOpen;
            openedCollider.SetActive(isOpen);
            closedCollider.SetActive(!isOpen);

            // Sound plays only for touch-driven toggles, not for the scene-start snap.
            if(!isImmediately)
            {
                LocalSceneManager.Instance.SoundPlayer.Play(_isOpen ? "General_Cupboard_Open" : "General_Cupboard_Close", transform);
            }
        }

        void OnDoorAnimatorEnd(StreetSVGAnimator animator)
        {
            // direction false means the door just closed; the area is hidden after the close
            // animation.
            if (animator.direction == false)
            {
                ToggleArea(ObjectState.InActiveAndHiding);
            }
        }
    }
}
