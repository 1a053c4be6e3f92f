/*
 * Acts as a scene portal for the park train. Tapping the door switches scene with empty portal
 * data, unless the train animation is playing. When an item settles on a train seat and neither
 * the animation nor town loading is running, the animation and the vehicle drive start. After the
 * clip's length, the scene switches, carrying the portal data of every seated item.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using System.Collections.Generic;

namespace DRATEREX.Town.Pets
{
    public class PetsParkTrainDoor : ScenePortal
    {
        [SerializeField]
        private Animation trainAnimation;
        [SerializeField]
        private ActionAreaAttachSlot[] trainSeats;
        [SerializeField]
        private DPTapChecker doorCollider;
        [SerializeField]
        private TownVehicle train;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                doorCollider.OnTap += OnTap;
            }
        }

        private void OnTap(TapInfo info)
        {
            if (!trainAnimation.isPlaying)
            {
                SwitchScene(new ActionAreaDoorPortal.PortalData());
            }
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);
            // A ride starts only from a seat area and only while no animation is running.
            if (IsSeat(area) && CanPlayTrainAnimation())
            {
                PlayTrainAnimation();
            }

            // Checked after a possible start, so the item that triggered the ride is also set
            // inactive. Items seated later are hidden too, but they are still counted when the
            // switch happens.
            if (trainAnimation.isPlaying)
            {
                item.ToggleObject(ObjectState.InActive);
            }
        }

        private bool IsSeat(ActionAreaAttach area)
        {
            bool isSeat = false;

            for (int i = 0; i < trainSeats.Length; i++)
            {
                if (trainSeats[i] == area)
                {
                    isSeat = true;
                    break;
                }
            }
            return isSeat;
        }

        private bool CanPlayTrainAnimation()
        {
            return !trainAnimation.isPlaying && !TownLoader.IsLoading();
        }

        private void PlayTrainAnimation()
        {
            trainAnimation.Play();
            float duration = trainAnimation.clip.length;
            train.Initialize();
            train.ToggleDrive(true);
            LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_Train_In", transform);
            // The switch is delayed by the clip length and found by method name, so the string
            // must match TrySwitchScene.
            Invoke("TrySwitchScene", duration);
        }

        private void TrySwitchScene()
        {
            List<ActionAreaDoorPortal.PortalData> portalData = new List<ActionAreaDoorPortal.PortalData>();
            for (int i = 0; i < trainSeats.Length; i++)
            {
                if (trainSeats[i].IsSlotTaken())
                {
                    // Each taken seat contributes the data of its first possessed object. If every
                    // seat has been emptied by then, no switch happens.
                    portalData.Add(GetPortalData(trainSeats[i].PossessedObjects[0] as ItemDraggable));
                }
            }

            if (portalData.Count > 0)
            {
                SwitchScene(portalData);
            }
        }
    }
}
