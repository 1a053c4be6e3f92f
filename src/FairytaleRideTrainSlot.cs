/*
 * Declares a train attachment slot adding nothing to ActionAreaAttachSlot.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideTrainSlot : ActionAreaAttachSlot
    {
    }
}
