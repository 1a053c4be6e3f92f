using System;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// A baking mould for the resort oven; the kind says what it bakes.
    /// </summary>
    public class PetsResortCakeTools : ItemDraggable
    {
        [SerializeField]
        private CakeToolTypeEnum cakeToolType;

        public CakeToolTypeEnum CurrentCakeToolType { get { return cakeToolType; } }

        /// <summary>
        /// True while the mould has room for what it bakes; a plain tool has none.
        /// </summary>
        public virtual bool CanBake { get { return false; } }

        /// <summary>
        /// Bakes: the callback puts the baked food onto the mould (the oven brings it).
        /// </summary>
        public void BakeTheCake(Action callback)
        {
            callback();
        }

        /// <summary>
        /// True when the area holds nothing.
        /// </summary>
        protected static bool IsEmpty(ActionAreaAttach area)
        {
            return area.PossessedObjects.Count == 0;
        }
    }
}
