// Small working replacement for DOTween: tweens interpolate over the stand-in's frames and call back.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The hidden behaviour whose Update advances every live top-level tween by Time.deltaTime.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tween tween in DOTween.Live.ToArray())
            {
                if (!tween.active || !tween.playing)
                {
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                tween.Goto(tween.elapsed);
                if (tween.completed || !tween.active)
                {
                    tween.Despawn(false);
                }
            }
        }
    }
}
