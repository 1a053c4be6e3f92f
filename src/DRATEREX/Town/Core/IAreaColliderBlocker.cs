namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An item with a collider of its own that other items' areas could hit; it can be switched
    /// off while the item flies.
    /// </summary>
    public interface IAreaColliderBlocker
    {
        void ForceToSetAreaColliderState(bool on);
    }
}
