namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Whether an item floats (LowerThanWater) or sinks (HigherThanWater) in water.
    /// </summary>
    public enum ItemDraggableDensity { LowerThanWater, HigherThanWater }
}
