using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A townsfolk animal: an item with a face, two hands that hold items, and mud it can get.
    /// A secret animal stays hidden until it is found.
    /// </summary>
    public class Animal : ItemDraggable, IMudVisual
    {
        [SerializeField]
        private AnimalVisual animalVisual;
        [SerializeField]
        private bool isSecretAnimal;
        [SerializeField]
        private bool isHidden;
        [SerializeField]
        private ActionAreaAnimalHandSlot leftHandArea;
        [SerializeField]
        private ActionAreaAnimalHandSlot rightHandArea;
        /// <summary>
        /// The mud art, shown while the item is muddy.
        /// </summary>
        [SerializeField]
        private GameObject mudVisual;

        public AnimalVisual AnimalVisual { get { return animalVisual; } }
        public bool IsSecretAnimal { get { return isSecretAnimal; } }
        public bool IsHidden { get { return isHidden; } set { isHidden = value; } }
        public ActionAreaAnimalHandSlot LeftHandArea { get { return leftHandArea; } }
        public ActionAreaAnimalHandSlot RightHandArea { get { return rightHandArea; } }

        public void CleanItemMud()
        {
            mudVisual.SetActive(false);
        }

        public void LetItemMud()
        {
            mudVisual.SetActive(true);
        }
    }
}
