// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum PathType { CatmullRom }
}
