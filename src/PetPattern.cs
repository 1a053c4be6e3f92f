namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The patterns the pattern selector sprays onto an egg; Plain is none.
    /// </summary>
    public enum PetPattern { Plain, Dots, Stars }
}
