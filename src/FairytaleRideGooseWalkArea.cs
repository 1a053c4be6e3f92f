/*
 * Adds no behaviour to ActionAreaAttach; it only gives a separate type.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGooseWalkArea : ActionAreaAttach
    {
    }
}
