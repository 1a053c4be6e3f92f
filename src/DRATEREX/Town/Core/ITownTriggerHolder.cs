namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The owner of a TownTrigger: what other triggers' listeners are told has entered or left them.
    /// </summary>
    public interface ITownTriggerHolder
    {
    }
}
