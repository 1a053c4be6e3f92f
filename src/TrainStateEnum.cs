namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// A fairytale train's motion; Stop comes first, so a new train rests.
    /// </summary>
    public enum TrainStateEnum { Stop, Slip, Drag }
}
