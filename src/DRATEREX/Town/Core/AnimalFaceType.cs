namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The faces an animal can show; each one indexes AnimalVisual's face art.
    /// </summary>
    public enum AnimalFaceType { Normal, Happy }
}
