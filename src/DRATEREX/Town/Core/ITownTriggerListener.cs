namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A trigger holder that hears other holders' triggers entering and leaving its own.
    /// </summary>
    public interface ITownTriggerListener
    {
        void OnTriggerEnter(ITownTriggerHolder holder);
        void OnTriggerExit(ITownTriggerHolder holder);
    }
}
