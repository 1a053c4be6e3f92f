/*
 * Adds a one-argument scene switch that passes null as the second argument. The door visual toggle
 * does nothing.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideRotateSceneDoor : SceneDoorBase
    {
        public void SwitchScene(ItemDraggable animal)
        {
            SwitchScene(animal, null);
        }

        protected override void ToggleDoorVisual(bool on)
        {
            return;
        }
    }
}
