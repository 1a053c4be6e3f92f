namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The resort door tree's mood.
    /// </summary>
    public enum TreeStateEnum { Idle, Happy }
}
