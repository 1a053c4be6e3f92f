// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
    // DOTween. Shortcuts return Tweener/Sequence as in DOTween 1.1 (newer versions return TweenerCore<...> : Tweener).
    public delegate void TweenCallback();
}
