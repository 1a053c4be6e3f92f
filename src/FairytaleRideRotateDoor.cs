/*
 * Runs a revolving door that a standing pet or animal can ride through to another scene. Each
 * toggle alternates between turn-on and turn-off. Both swap which SVG animators are visible,
 * restart them, disable the attach area and play an Animation clip on it. Frame callbacks push the
 * standing item behind the door during turn-on and restore its sort order during turn-off.
 * Completion callbacks re-enable input, and turn-on also hides the area and, if a rider was
 * cached, asks the scene door to switch scenes. The rope triggers the toggle through the public
 * touch handler.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideRotateDoor : SaveableObjectStatic
    {
        private string areaTurnOnAnimationName = "RotateDoorTurnOn";
        private string areaTurnOffAnimationName = "RotateDoorTurnOff";

        [SerializeField]
        private StreetSVGAnimator[] turnOnAnimation;
        [SerializeField]
        private StreetSVGAnimator[] turnOffAnimation;
        [SerializeField]
        private DPRaycastReceiver touchEvent;
        [SerializeField]
        private ActionAreaAttach areaAttach;
        [SerializeField]
        private Animation areaAnimation;
        [SerializeField]
        private FairytaleRideRotateSceneDoor rotateSceneDoor;

        private bool isOpen;
        /// <summary>
        /// Sort order and layer of the item standing in the area, captured when it is placed or at
        /// scene start, so they can be restored after the item is pushed behind the door.
        /// </summary>
        private int orderValue;
        private int layerValue;
        /// <summary>
        /// The Animal or unwrapped ItemPet standing in the area, or null. Only this item is sent
        /// through the scene door.
        /// </summary>
        private ItemDraggable cacheAnimal;
        private bool isPlayingAnimation;

        public override void Initialize()
        {
            base.Initialize();

            cacheAnimal = null;
            // Starts open so the first toggle closes the door.
            isOpen = true;
            isPlayingAnimation = false;

            if (Application.isPlaying)
            {
                touchEvent.OnTouch += TouchEvent_OnTouch;

                for (int i = 0; i < turnOnAnimation.Length; ++i)
                {
                    turnOnAnimation[i].OnComplete.AddListener(OnCompleteTurnOn);
                }

                for (int i = 0; i < turnOnAnimation.Length; ++i)
                {
                    turnOnAnimation[i].OnFrameChange.AddListener(OnFrameChangeTurnOn);
                }

                for (int i = 0; i < turnOffAnimation.Length; ++i)
                {
                    turnOffAnimation[i].OnComplete.AddListener(OnCompleteTurnOff);
                }

                for (int i = 0; i < turnOffAnimation.Length; ++i)
                {
                    turnOffAnimation[i].OnFrameChange.AddListener(OnFrameChangeTurnOff);
                }

                areaAttach.OnItemInPosition += AreaAttach_OnItemInPosition;
                areaAttach.OnItemDetached += AreaAttach_OnItemDetached;

                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
            else
            {
                // Outside play mode, one toggle runs from open to closed and sets up the turn-off
                // animators, and then every animator is stopped. No listeners are attached in this
                // branch, so the completion callbacks do not run.
                TouchEvent_OnTouch(new DPRaycastHit());

                for (int i = 0; i < turnOnAnimation.Length; ++i)
                {
                    turnOnAnimation[i].Stop();
                }

                for (int i = 0; i < turnOffAnimation.Length; ++i)
                {
                    turnOffAnimation[i].Stop();
                }
            }
        }

        private void OnDestroy()
        {
            touchEvent.OnTouch -= TouchEvent_OnTouch;

            for (int i = 0; i < turnOnAnimation.Length; ++i)
            {
                turnOnAnimation[i].OnComplete.RemoveListener(OnCompleteTurnOn);
            }

            for (int i = 0; i < turnOffAnimation.Length; ++i)
            {
                turnOffAnimation[i].OnComplete.RemoveListener(OnCompleteTurnOff);
            }

            for (int i = 0; i < turnOnAnimation.Length; ++i)
            {
                turnOnAnimation[i].OnFrameChange.RemoveListener(OnFrameChangeTurnOn);
            }

            for (int i = 0; i < turnOffAnimation.Length; ++i)
            {
                turnOffAnimation[i].OnFrameChange.RemoveListener(OnFrameChangeTurnOff);
            }

            areaAttach.OnItemInPosition -= AreaAttach_OnItemInPosition;
            areaAttach.OnItemDetached -= AreaAttach_OnItemDetached;
        }

        private void OnSceneInitialized()
        {
            // Unsubscribes at once so this setup runs only for the first scene initialization
            // after this object's Initialize.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            // Takes the saved order of an item already standing in the area at load. With no item,
            // orderValue keeps its previous value and the reorder below has nothing to change.
            if (areaAttach.PossessedObjects.Count > 0)
            {
                orderValue = areaAttach.PossessedObjects[0].GetOrderInLayer();
                layerValue = areaAttach.PossessedObjects[0].GetSortingLayerValue();
            }

            areaAttach.gameObject.SetActive(false);
            // Pushes the standing item 90 sorting orders lower (70 + 20 = 90), so it is drawn
            // behind the door.
            ChangeAreaItemOrder(orderValue - 70 - 20);
        }

        private void AreaAttach_OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            orderValue = item.GetOrderInLayer();
            layerValue = item.GetSortingLayerValue();
            // The cast gives null for an item that is neither an Animal nor an unwrapped ItemPet,
            // so a wrapped pet is not cached.
            cacheAnimal = item as Animal;
            if (cacheAnimal == null
                && !item.IsWrapped())
            {
                cacheAnimal = item as ItemPet;
            }
        }

        private void AreaAttach_OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            cacheAnimal = null;
        }

        public void TouchEvent_OnTouch(DPRaycastHit touch)
        {
            if (isPlayingAnimation)
            {
                return;
            }

            // Shows the area object for the duration of the animation. Turn-on hides it again when
            // it completes.
            areaAttach.gameObject.SetActive(true);
            isOpen = !isOpen;

            if (isOpen)
            {
                TrunOn();
            }
            else
            {
                TrunOff();
            }

            // Cleared only by a completion callback, so touches are ignored until the current
            // animation finishes.
            isPlayingAnimation = true;
        }

        private void OnCompleteTurnOn(StreetSVGAnimator animator)
        {
            areaAttach.gameObject.SetActive(false);
            isPlayingAnimation = false;

            // With a cached rider, the scene switch starts only after the turn-on animation has
            // finished.
            if (cacheAnimal)
            {
                rotateSceneDoor.SwitchScene(cacheAnimal);
            }
        }

        private void OnCompleteTurnOff(StreetSVGAnimator animator)
        {
            areaAttach.ToggleArea(ObjectState.Active);
            isPlayingAnimation = false;
        }

        private void OnFrameChangeTurnOn(StreetSVGAnimator animator, int index)
        {
            // At turn-on frame 6 the item drops behind the door, so an orderValue of 100 becomes
            // 10.
            if (index == 6)
            {
                ChangeAreaItemOrder(orderValue - 70 - 20); 
            }
        }

        private void OnFrameChangeTurnOff(StreetSVGAnimator animator, int index)
        {
            // At turn-off frame 7 the saved order comes back, for example from 10 back to 100.
            if (index == 7)
            {
                ChangeAreaItemOrder(orderValue);
            }
        }

        private void TrunOn()
        {
            for (int i = 0; i < turnOffAnimation.Length; ++i)
            {
                turnOffAnimation[i].SvgRender.enabled = false;
            }

            for (int i = 0; i < turnOnAnimation.Length; ++i)
            {
                turnOnAnimation[i].SvgRender.enabled = true;
                turnOnAnimation[i].Restart();
            }

            areaAttach.ToggleArea(ObjectState.InActive);
            areaAnimation.Play(areaTurnOnAnimationName);

            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("General_Gate_Stone_Open", transform);
            }
        }

        private void TrunOff()
        {
            for (int i = 0; i < turnOnAnimation.Length; ++i)
            {
                turnOnAnimation[i].SvgRender.enabled = false;
            }

            for (int i = 0; i < turnOffAnimation.Length; ++i)
            {
                turnOffAnimation[i].SvgRender.enabled = true;
                turnOffAnimation[i].Restart();
            }

            areaAttach.ToggleArea(ObjectState.InActive);
            areaAnimation.Play(areaTurnOffAnimationName);

            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("General_Gate_Stone_Close", transform);
            }
        }

        private void ChangeAreaItemOrder(int changeOrderValue)
        {
            // Only the first possessed item is reordered, and it keeps the layer cached along with
            // its order.
            if (areaAttach.PossessedObjects.Count > 0)
            {
                areaAttach.PossessedObjects[0].SetSortingLayerValueAndOrder(layerValue, changeOrderValue);
            }
        }
    }
}
