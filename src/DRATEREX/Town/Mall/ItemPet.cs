using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// A pet item: its look, a hat area on its head, mud it can get, and poop it can leave.
    /// </summary>
    public class ItemPet : ItemDraggable, IMudVisual
    {
        [SerializeField]
        private ItemPetVisual petVisual;
        [SerializeField]
        private ActionAreaAttach hatArea;
        /// <summary>
        /// The mud art, shown while the item is muddy.
        /// </summary>
        [SerializeField]
        private GameObject mudVisual;
        /// <summary>
        /// The poop item Poop copies: a template kept inactive in the scene; copies join its
        /// parent.
        /// </summary>
        [SerializeField]
        private ItemDraggable poopPrefab;
        /// <summary>
        /// Where a new poop appears.
        /// </summary>
        [SerializeField]
        private Transform poopPoint;

        public ItemPetVisual PetVisual { get { return petVisual; } }
        public ActionAreaAttach HatArea { get { return hatArea; } }

        /// <summary>
        /// Leaves a new poop item at poopPoint, which then lands like a dropped item.
        /// </summary>
        public void Poop()
        {
            ItemDraggable poop = Instantiate(poopPrefab, poopPrefab.transform.parent);
            poop.transform.position = poopPoint.position;
            poop.gameObject.SetActive(true);
            poop.TryToAttach();
        }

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
