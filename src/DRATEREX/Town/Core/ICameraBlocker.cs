namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Marks an object whose handling must not move the camera.
    /// </summary>
    public interface ICameraBlocker
    {
    }
}
