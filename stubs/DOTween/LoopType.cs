// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.

namespace DG.Tweening
{
    /// <summary>
    /// Restart plays each loop from the start; Yoyo plays every second loop backwards.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
}
