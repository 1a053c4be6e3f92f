namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Something the scene's LocalSceneManager initializes when the scene starts, in hierarchy order.
    /// </summary>
    public interface IInitializeable
    {
        void Initialize();
    }
}
