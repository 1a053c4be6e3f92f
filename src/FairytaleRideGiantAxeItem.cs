using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The giant's axe: an item that chops the beanstalk when held over it.
    /// </summary>
    public class FairytaleRideGiantAxeItem : ItemDraggable { }
}
