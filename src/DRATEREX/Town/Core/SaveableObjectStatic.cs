using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A saveable object that stays in its scene and owns the areas under it (those with no
    /// nearer saveable object above them); it hears items attach, hover, settle and leave there.
    /// </summary>
    public class SaveableObjectStatic : SaveableObject
    {
        protected List<ActionArea> ownedAreas;

        /// <summary>
        /// Finds the owned areas and listens to them.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            ownedAreas = new List<ActionArea>();
            foreach (ActionArea area in GetComponentsInChildren<ActionArea>(true))
            {
                if (area.GetComponentInParent<SaveableObject>(true) != this)
                {
                    continue;
                }
                ownedAreas.Add(area);
                ActionAreaAttach attach = area as ActionAreaAttach;
                if (attach != null)
                {
                    attach.OnItemAttached -= OnItemAttachedToOwnedArea;
                    attach.OnItemAttached += OnItemAttachedToOwnedArea;
                    attach.OnItemDetached -= OnItemDetachedFromOwnedArea;
                    attach.OnItemDetached += OnItemDetachedFromOwnedArea;
                    attach.OnItemIsHovering -= OnItemHoveringInOwnedArea;
                    attach.OnItemIsHovering += OnItemHoveringInOwnedArea;
                    attach.OnItemInPosition -= OnItemInPositionInOwnedArea;
                    attach.OnItemInPosition += OnItemInPositionInOwnedArea;
                }
            }
        }

        protected virtual void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        protected virtual void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        /// <summary>
        /// Called every frame a dragged item hovers over an owned area.
        /// </summary>
        protected virtual void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        /// <summary>
        /// Called when an item has reached its spot in an owned area.
        /// </summary>
        protected virtual void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }
    }
}
