using DG.Tweening;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// A cup or bottle that fills with a liquid: the liquid renderer takes the colour and its
    /// height (local y scale, 0 empty to 1 full) rises.
    /// </summary>
    public class ItemDrinkable : ItemDraggable
    {
        /// <summary>
        /// The liquid, on its own object (inactive while never filled).
        /// </summary>
        [SerializeField]
        private SVGRenderer liquidRender;
        /// <summary>
        /// Seconds a tweened fill takes from empty to full.
        /// </summary>
        [SerializeField]
        private float fillDuration = 1f;

        private Tweener fillTween;

        /// <summary>
        /// Fills with the colour, at once or rising over time; a fill already rising goes on
        /// (callers repeat it every frame while pouring).
        /// </summary>
        public void Fill(Color color, bool useTween)
        {
            liquidRender.gameObject.SetActive(true);
            liquidRender.color = color;
            if (!useTween)
            {
                if (fillTween != null)
                {
                    fillTween.Kill();
                }
                SetLevel(1f);
            }
            else if (fillTween == null || !fillTween.IsActive())
            {
                float level = liquidRender.transform.localScale.y;
                fillTween = DOTween.To(SetLevel, level, 1f, fillDuration * (1f - level))
                    .SetEase(Ease.Linear);
            }
        }

        private void SetLevel(float level)
        {
            Transform liquid = liquidRender.transform;
            liquid.localScale = new Vector3(liquid.localScale.x, level, liquid.localScale.z);
        }
    }
}
