namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// The faces a pet can show; each one indexes the pet's face art.
    /// </summary>
    public enum ItemPetFaceType { Normal, Happy }
}
