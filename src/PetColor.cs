namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// The colours a colour pool gives an egg (and the pet that hatches from it).
    /// </summary>
    public enum PetColor { White, Pink, Blue }
}
