namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An item that can get muddy (mud pool) and be washed clean (pools, magic pool).
    /// </summary>
    public interface IMudVisual
    {
        void CleanItemMud();
        void LetItemMud();
    }
}
