namespace DRATEREX.Town.Core
{
    /// <summary>
    /// How a StreetSVGAnimator run goes: ONCE from first to last frame, PING_PONG there and back.
    /// </summary>
    public enum WrapMode { ONCE, PING_PONG }
}
