// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.

namespace DG.Tweening
{
    /// <summary>
    /// Fast takes the shortest way to the end angles, FastBeyond360 the full difference, LocalAxisAdd adds them.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
}
