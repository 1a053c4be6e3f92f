/*
 * Pulses a hint renderer's alpha in an endless loop, or hides the hint.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsParkHint : MonoBehaviour
    {
        [SerializeField] private SVGImporter.SVGRenderer hintRender;
        private Tweener tweener;

        /// <summary>
        /// If no renderer is assigned, the first one found in the children is used; if none is
        /// found, the call does nothing.
        /// </summary>
        public void ToggleHint(bool on, float frequency = 1)
        {
            if (hintRender == null){
                this.hintRender = this.GetComponentInChildren<SVGImporter.SVGRenderer>();
            }

            if (hintRender != null)
            {
                // Kills any running pulse so that a new one does not overlap it.
                KillTween();
                if (on){
                    // Each half-cycle lasts 1/frequency seconds; frequency 2 fades in over 0.5 s
                    // and back out over 0.5 s, forever.
                    tweener = DOTween.To(UpdateAlpha, 0, 1, 1/frequency).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                }else{
                    UpdateAlpha(0f);
                }
            }
        }

        void KillTween()
        {
            if (tweener != null && tweener.IsPlaying())
                tweener.Kill();
        }

        void UpdateAlpha(float alpha)
        {
            var color = hintRender.color;
            color.a = alpha;
            hintRender.color = color;
        }

        void OnDestroy()
        {
            KillTween();
        }
    }
}
