namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// The parts of a pet's art; each one indexes the pet's body art.
    /// </summary>
    public enum ItemPetBodyPart { Head }
}
