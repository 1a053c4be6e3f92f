/*
 * Runs a sink slot that holds dragged items and has a faucet. Toggle flips the faucet, starting or
 * stopping the water effect and the tap sound. Switching it on fills the first held item. While
 * the faucet runs, each hover call fills the item being dragged over the sink. Wild animals and
 * pets are refused, and items that settle in the sink have their dripping and steaming effects
 * stopped.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Street
{
    public class ActionAreaSink : ActionAreaAttachSlot
    {
        [SerializeField] private EffectController water;
        [SerializeField] private SVGFrameAnimator waterSwitch;
        [SerializeField] private Color liquidColor;

        private bool isFaucetOn = false;
        
        /// <summary>
        /// Holds the id returned when the tap sound is played, or -1 when no tap sound is tracked.
        /// </summary>
        private int waterSoundID = -1;
        
        public override void Initialize()
        {
            base.Initialize();
            sortAbsoluteInside = true;
        }        
        
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // This check runs before the base check, so these items are refused even when
            // ignoreActiveStatus is true.
            if (item is ItemWildAnimal
                || item is ItemPet)
            {
                return false;
            }

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override void OnItemHovering(ItemDraggable itemDraggable)
        {
            base.OnItemHovering(itemDraggable);

            if (isFaucetOn)
            {
                FillItem(itemDraggable);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            if (itemDraggable.EffectManager != null)
            {
                itemDraggable.EffectManager.StopDrippingEffect();
                itemDraggable.EffectManager.StopSteamingEffect();
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
        }

        public void Toggle()
        {
            isFaucetOn = !isFaucetOn;

            if (isFaucetOn)
            {
                water.Play(0);
                waterSoundID = LocalSceneManager.Instance.SoundPlayer.Play("Tap", transform);
                
                // Only the first held object is filled; the cast assumes it is an ItemDraggable.
                if (possessedObjects.Count > 0)
                {
                    var item = (ItemDraggable) possessedObjects[0];
                    FillItem(item);
                }
            }
            else
            {
                water.Stop();
                
                // The id is cleared after stopping, so a later off-toggle with no sound running
                // skips the Stop call.
                if (waterSoundID != -1)
                {
                    LocalSceneManager.Instance.SoundPlayer.Stop(waterSoundID, 0.5f);
                    waterSoundID = -1;
                }
            }

            if (waterSwitch != null)
            {
                // Frame 0 shows the switch off and frame 1 shows it on; the switch graphic is
                // optional.
                waterSwitch.frameIndex = isFaucetOn == false ? 0 : 1;
            }
        }

        private void FillItem(ItemDraggable item)
        {
            // Only unwrapped drinkables are filled; the GetComponent result is null-checked before
            // Fill is called.
            if (item is ItemDrinkable && !item.IsWrapped())
            {
                var drinkable = item.GetComponent<ItemDrinkable>();
                if (drinkable != null)
                {
                    drinkable.Fill(liquidColor, true);
                }
            }
        }
    }
}
