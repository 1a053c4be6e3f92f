// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening.Core
{
    // Never named by a script: the parameter type of DOTween.To(setter, from, to, duration).
    public delegate void DOSetter<in T>(T pNewValue);
}
