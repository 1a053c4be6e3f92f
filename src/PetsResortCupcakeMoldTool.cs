using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// A cupcake cup: its area takes a baked cupcake, any food, or another cup stacked inside.
    /// It can be baked while empty.
    /// </summary>
    public class PetsResortCupcakeMoldTool : PetsResortCakeTools
    {
        // CakeArea differs from PetsResortCakeMoldTool.CakeArea (single object vs indexed), so it
        // is declared per class.
        public ActionAreaAttach CakeArea;

        private int originalLayer;
        private int originalOrder;

        /// <summary>
        /// True when the cup holds a cupcake (baked food).
        /// </summary>
        public bool HaveCupCake { get { return Held() is ItemConsumable; } }

        /// <summary>
        /// True when another cup is stacked in this one.
        /// </summary>
        public bool HaveCupCakeMold { get { return Held() is PetsResortCakeTools; } }

        /// <summary>
        /// True when the cup holds anything that is not a cup.
        /// </summary>
        public bool IsFoodInCup { get { return Held() != null && !HaveCupCakeMold; } }

        public override bool CanBake { get { return IsEmpty(CakeArea); } }

        public override void Initialize()
        {
            base.Initialize();
            originalLayer = GetSortingLayerValue();
            originalOrder = GetOrderInLayer();
        }

        /// <summary>
        /// Restores the sorting layer and order the cup had at scene start.
        /// </summary>
        public void SetOriginalSortingOrder()
        {
            SetSortingLayerValueAndOrder(originalLayer, originalOrder);
        }

        private SaveableObject Held()
        {
            return IsEmpty(CakeArea) ? null : CakeArea.PossessedObjects[0];
        }
    }
}
