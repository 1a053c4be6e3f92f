using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// An ice-cream ball: it holds the TownTrigger under it, so touching a syrup flower gives it
    /// that flower's syrup.
    /// </summary>
    public class CafeIcecreamBall : ItemDraggable, ITownTriggerHolder
    {
        /// <summary>
        /// Shows the syrup; its object stays inactive until a syrup is set.
        /// </summary>
        [SerializeField]
        private SVGRenderer syrupRender;
        /// <summary>
        /// Syrup art indexed by SyrupFlavor.
        /// </summary>
        [SerializeField]
        private SVGAsset[] syrupArts;

        public void SetFlavor(SyrupFlavor flavor)
        {
            syrupRender.vectorGraphics = syrupArts[(int)flavor];
            syrupRender.gameObject.SetActive(true);
        }
    }
}
