// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.

namespace DG.Tweening
{
    /// <summary>
    /// Easing curves of a tween (OutQuad by default, Linear for sequences).
    /// </summary>
    public enum Ease { Linear, InOutQuad, OutQuad, OutElastic }
}
