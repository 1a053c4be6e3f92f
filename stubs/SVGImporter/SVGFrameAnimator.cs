// Stand-in for the SVGImporter renderer: it holds what it is told and draws nothing.
using UnityEngine;

namespace SVGImporter
{
    /// <summary>
    /// Shows one of its frames on its SVGRenderer (svgRenderer, or the one on its object): each frame step
    /// the renderer gets frames[frameIndex] (the index clamped to the frames).
    /// </summary>
    public class SVGFrameAnimator : MonoBehaviour
    {
        public SVGRenderer svgRenderer;
        public SVGAsset[] frames = new SVGAsset[0];
        public int frameIndex;

        private void LateUpdate()
        {
            if (svgRenderer == null)
            {
                svgRenderer = GetComponent<SVGRenderer>();
            }
            if (svgRenderer != null && frames.Length > 0)
            {
                svgRenderer.vectorGraphics = frames[Mathf.Clamp(frameIndex, 0, frames.Length - 1)];
            }
        }
    }
}
