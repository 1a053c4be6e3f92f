using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Food that shows one of its food arts; the index picks which one.
    /// </summary>
    public class ItemConsumable : ItemDraggable
    {
        [SerializeField]
        private SVGRenderer foodRender;
        [SerializeField]
        private SVGAsset[] foodSVGs;
        [SerializeField]
        private int foodSVGIndex;

        /// <summary>
        /// Picks the food art; OnValidate then shows it.
        /// </summary>
        public int FoodSVGIndex { set { foodSVGIndex = value; } }

        /// <summary>
        /// Refreshes the look from FoodSVGIndex (as Unity's editor does when the value changes).
        /// </summary>
        public void OnValidate()
        {
            foodRender.vectorGraphics = foodSVGs[foodSVGIndex];
        }
    }
}
