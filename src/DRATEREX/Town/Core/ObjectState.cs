namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Active: shown and usable; InActive and InActiveAndShowing: shown, not usable;
    /// InActiveAndHiding: hidden and not usable.
    /// </summary>
    public enum ObjectState
    {
        Active,
        InActive,
        InActiveAndHiding,
        InActiveAndShowing
    }
}
