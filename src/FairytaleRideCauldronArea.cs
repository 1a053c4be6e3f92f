using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The cauldron's slot; switched off (its collider too) while the spell book is open.
    /// </summary>
    public class FairytaleRideCauldronArea : ActionAreaAttachSlot
    {
        /// <summary>
        /// Turns the area's collider on or off, so items neither hover nor land on it while off.
        /// </summary>
        public void SetActiveArea(bool active)
        {
            GetComponent<Collider2D>().enabled = active;
        }
    }
}
