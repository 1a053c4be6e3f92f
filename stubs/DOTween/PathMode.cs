// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.

namespace DG.Tweening
{
    public enum PathMode { Full3D }
}
