/*
 * Plays a spell-book effect: a set of effect controllers plus a sign graphic that fades in.
 * PlayEffect starts the SignShow coroutine and activates and plays every effect. SignShow gives
 * all sign renderers the same randomly chosen asset and raises their alpha from 0 over about one
 * second. StopEffect hides the renderers and stops and deactivates every effect.
 */
using System.Collections;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideSpellBookEffect : MonoBehaviour
    {
        [SerializeField] private Core.EffectController[] effects;
        [SerializeField] private SVGRenderer[] effectRenderer;
        [SerializeField] private SVGAsset[] effectAsset;

        public void PlayEffect()
        {
            StartCoroutine(SignShow());
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].gameObject.SetActive(true);
                effects[i].Play(0);
            }
        }

        public void StopEffect()
        {
            for (int i = 0; i < effectRenderer.Length; i++)
            {
                effectRenderer[i].enabled = false; 
            }
            
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].Stop();
                effects[i].gameObject.SetActive(false);
            }
        }

        IEnumerator SignShow()
        {
            // One index is drawn for all renderers, so they all show the same asset; the integer
            // Random.Range excludes effectAsset.Length.
            var randomIndex = Random.Range(0, effectAsset.Length);
            var alpha = 0f;
            for (int i = 0; i < effectRenderer.Length; i++)
            {
                // Alpha is zeroed before each renderer is enabled, so the sign appears invisible
                // and then fades in.
                SetSVGAlpha(alpha);
                effectRenderer[i].enabled = true;
                effectRenderer[i].vectorGraphics = effectAsset[randomIndex];
            }
            
            // Alpha grows by the frame time each frame, so the fade lasts about one second; the
            // last value set is slightly above 1.
            while (alpha <= 1f)
            {
                yield return null;
                alpha += Time.deltaTime;
                SetSVGAlpha(alpha);
            }
        }

        void SetSVGAlpha(float alpha)
        {
            for (int i = 0; i < effectRenderer.Length; i++)
            {
                var color = effectRenderer[i].color;
                color.a = alpha;
                effectRenderer[i].color = color;            
            }
        }
    }        
}
