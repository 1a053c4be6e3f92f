/*
 * Gives each bubble animator a random size when set up and, in play mode, ties the cauldron's
 * attach area to the spell book. Opening the book turns the area off and marks it inactive, and
 * closing the book turns it back on.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideCauldron : SaveableObjectStatic
    {
        [SerializeField]
        private StreetSVGAnimator[] bubblesAnimation;
        [SerializeField]
        private FairytaleRideCauldronArea attachArea;
        [SerializeField]
        private FairytaleRideSpellBook spellBook;

        public override void Initialize()
        {
            base.Initialize();
            for (int i = 0; i < bubblesAnimation.Length; i++)
            {
                // Each bubble gets its own uniform scale between half and full size. For example,
                // a roll of 0.7 gives (0.7, 0.7, 0.7).
                bubblesAnimation[i].transform.localScale = Vector3.one * Random.Range(0.5f, 1f);
            }
            
            if (Application.isPlaying)
                spellBook.OnBookStateChange.AddListener(OnBookStateChange);
        }

        private void OnDestroy()
        {
            spellBook.OnBookStateChange.RemoveListener(OnBookStateChange);
        }

        private void OnBookStateChange(bool isOpen)
        {
            attachArea.SetActiveArea(!isOpen);
            attachArea.ToggleArea(isOpen ? ObjectState.InActive : ObjectState.Active, false);
        }
    }
}
