using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    /// <summary>
    /// A wild animal (bird, insect, ...) the player can carry around.
    /// </summary>
    public class ItemWildAnimal : ItemDraggable
    {
        [SerializeField]
        private WildAnimalTypes wildAnimalType;

        public WildAnimalTypes WildAnimalType { get { return wildAnimalType; } }
    }
}
