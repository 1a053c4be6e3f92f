/*
 * Declares no members, so it behaves exactly as ActionAreaAttachSlot.
 */
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideStringArea : ActionAreaAttachSlot
    {
    }
}
