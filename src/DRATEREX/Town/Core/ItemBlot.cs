namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A blot (a stain) the player can pick up and move; it has no behaviour of its own.
    /// </summary>
    public class ItemBlot : ItemDraggable { }
}
