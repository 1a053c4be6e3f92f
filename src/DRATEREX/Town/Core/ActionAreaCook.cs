/*
 * Starts the steaming effect on the items this one-item slot holds while cooking is on: switching
 * cooking on steams what is already held, and each item positioned later steams at once. Switching
 * it off stops no effect.
 */
namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A slot that cooks: while cooking is on, the items in it start steaming.
    /// </summary>
    public class ActionAreaCook : ActionAreaAttachSlot
    {
        private bool canCook;

        public void ToggleCanCook(bool canCook)
        {
            this.canCook = canCook;
            if (canCook)
            {
                foreach (SaveableObject held in possessedObjects)
                {
                    Cook((ItemDraggable)held);
                }
            }
        }

        protected override void OnItemPositioned(ItemDraggable item)
        {
            base.OnItemPositioned(item);
            if (canCook)
            {
                Cook(item);
            }
        }

        private static void Cook(ItemDraggable item)
        {
            // Items without an ItemEffectManager are skipped, so they cook without showing steam.
            if (item.EffectManager != null)
            {
                item.EffectManager.PlaySteamingEffect();
            }
        }
    }
}
