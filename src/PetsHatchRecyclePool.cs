/*
 * Reports recycling to the egg guide. On initialization it registers with the PetsEggFlowerSlot
 * among its children, and each recycle there calls the guide's listener with this pool. Its glow
 * serves as the hint and guideReference as the guide's target.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsHatchRecyclePool : SaveableObjectStatic, IEggGuideInteract
    {
        private System.Action<IEggGuideInteract> InteractDelegate;

        [Header("Egg guide helper")]
        [SerializeField]
        private Transform guideReference;
        [SerializeField]
        private PetsCafeGlow glow;

        Vector3 IEggGuideInteract.GetPosition()
        {
            return guideReference.position;
        }

        void IEggGuideInteract.ListenToInteract(System.Action<IEggGuideInteract> callback)
        {
            InteractDelegate = callback;
        }

        void IEggGuideInteract.ToggleHint(bool on)
        {
            glow.ToggleGlow(on);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Replaces any earlier recycle listener on that slot; a child slot must exist.
            GetComponentInChildren<PetsEggFlowerSlot>().AddRecycleListener(OnRecycle);
        }

        private void OnRecycle()
        {
            InteractDelegate(this);
        }
    }
}
