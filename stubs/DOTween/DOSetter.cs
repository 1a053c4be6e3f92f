// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.

namespace DG.Tweening.Core
{
    /// <summary>
    /// Receives each new value of a DOTween.To tween.
    /// </summary>
    public delegate void DOSetter<in T>(T pNewValue);
}
