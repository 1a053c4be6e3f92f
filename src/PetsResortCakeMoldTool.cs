using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// A cake or cookie mould: baked food lands in its areas (one cake, or three cookies).
    /// </summary>
    public class PetsResortCakeMoldTool : PetsResortCakeTools
    {
        public ActionAreaAttach[] CakeArea;

        /// <summary>
        /// True while every spot of the mould is empty.
        /// </summary>
        public override bool CanBake
        {
            get { return System.Array.TrueForAll(CakeArea, IsEmpty); }
        }
    }
}
