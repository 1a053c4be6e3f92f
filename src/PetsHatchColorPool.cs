/*
 * Acts as an egg-guide target: the guide registers one callback, asks for a position and toggles a
 * hint glow. Each position request picks a random pool area, moves the glow onto it and returns
 * that spot. During play, every pool area is set up to report eggs through OnEggInColorArea, which
 * calls the registered callback with this object. The attach hook turns the glow off, and the
 * detach hook turns it back on once no other pool area holds an item.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsHatchColorPool : SaveableObjectStatic, IEggGuideInteract
    {
        [Header("Egg guide helper")]
        [SerializeField] private PetsHatchColorPoolArea[] poolAreas;
        [SerializeField] private PetsCafeGlow glow;

        /// <summary>
        /// Holds only the latest callback, so a second ListenToInteract replaces the first; it must
        /// be set before any area reports an egg.
        /// </summary>
        private System.Action<IEggGuideInteract> InteractDelegate;
        private int currentAreaIndex;
        void IEggGuideInteract.ListenToInteract(System.Action<IEggGuideInteract> callback)
        {
            InteractDelegate = callback;
        }

        Vector3 IEggGuideInteract.GetPosition()
        {
            // A new area is chosen on every call; for three areas the index is 0, 1 or 2, because
            // the integer Random.Range excludes its upper bound.
            currentAreaIndex = GetRandomAreaIndex();

            Vector3 position = poolAreas[currentAreaIndex].transform.position;

            glow.transform.position = position;

            return position;
        }

        void IEggGuideInteract.ToggleHint(bool on)
        {
            glow.ToggleGlow(on);
        }

        private int GetRandomAreaIndex()
        {
            return Random.Range(0, poolAreas.Length);
        }

        public override void Initialize()
        {
            base.Initialize();

            // Area callbacks are wired only in play mode, so editor-time initialization subscribes
            // nothing.
            if (Application.isPlaying)
            {
                for (int i = 0; i < poolAreas.Length; i++)
                {
                    poolAreas[i].Setup(OnEggInColorArea);
                }
            }
        }

        private void OnEggInColorArea()
        {
            InteractDelegate(this);
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            glow.ToggleEnableGlow(false);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            bool anyItem = false;

            // The area being detached from is left out of the check. With items in areas 0 and 1,
            // detaching from 0 keeps the glow off, and a later detach from 1 turns it on once area
            // 0 is empty.
            for (int i = 0; i < poolAreas.Length; i++)
            {
                if (poolAreas[i] != area && poolAreas[i].PossessedObjects.Count > 0)
                {
                    anyItem = true;
                    break;
                }
            }

            if (!anyItem)
            {
                glow.ToggleEnableGlow(true);
            }
        }


    }
}
