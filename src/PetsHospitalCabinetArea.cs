/*
 * A drawer whose cover slides down 1.2 units when touched, opening an attach area. The area is
 * Active while open, InActiveAndShowing while it closes, and InActiveAndHiding once closed. The
 * linker collider is enabled only in the Active state. A drawer with an upperDrawer refuses items
 * while that drawer is open, and touches are ignored while a slide is running.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class PetsHospitalCabinetArea : ActionAreaAttach
    {
        [SerializeField]
        private Transform cover = null;

        [SerializeField]
        private BoxCollider2D linker = null;

        [SerializeField]
        private PetsHospitalCabinetArea upperDrawer = null;

        private bool isOpen = false;

        private Tweener tween = null;

        private float moveInY = 0f;
        private float moveOutY = 0f;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (tween != null)
            {
                tween.Kill();
            }
            ToggleArea(ObjectState.InActiveAndHiding, true);
        }

        public override void Initialize()
        {
            base.Initialize();
            // The closed height is the cover's world y at setup; for example, a cover at y 3 opens
            // to 1.8.
            moveInY = cover.position.y;
            moveOutY = moveInY - 1.2f;
            ToggleArea(ObjectState.InActiveAndHiding, true);
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // Items are refused while the upper drawer is open.
            if (upperDrawer != null && upperDrawer.isOpen)
            {
                return false;
            }
            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public void OnTouch()
        {
            // The completion handler kills the tween, so IsActive turns false and the next touch
            // goes through.
            if (tween != null && tween.IsActive())
            {
                return;
            }

            isOpen = !isOpen;
            // When closing, the area stays showing during the slide, and OnMoveComplete hides it
            // when the slide ends.
            ToggleArea(isOpen ? ObjectState.Active : ObjectState.InActiveAndShowing);
            tween = cover.DOMoveY(isOpen ? moveOutY : moveInY, 0.5f);
            tween.OnComplete(OnMoveComplete);
            
            LocalSceneManager.Instance.SoundPlayer.Play(isOpen ? "General_Cupboard_Open" : "General_Cupboard_Close", transform);
        }

        private void OnMoveComplete()
        {
            tween.Kill();
            if (isOpen == false)
            {
                ToggleArea(ObjectState.InActiveAndHiding);
            }
        }

        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, withChildren);
            // Every state change through ToggleArea keeps the linker in step with it.
            linker.enabled = (state == ObjectState.Active);
        }
    }
}
