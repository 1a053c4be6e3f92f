using System;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// A target the finger drags (through the DPDrag2D on the same object); it reports each move.
    /// </summary>
    public class FirstAidCenterDraggableTarget : MonoBehaviour
    {
        /// <summary>
        /// Raised with this transform each time the drag moves it.
        /// </summary>
        public event Action<Transform> OnItemDragging;

        private DPDrag2D drag;
        private bool isDragging;

        public DPDrag Drag { get { return drag; } }
        public bool IsDragging { get { return isDragging; } }

        private void Awake()
        {
            drag = GetComponent<DPDrag2D>();
            drag.OnDragStart += d => isDragging = true;
            drag.OnDragging += HandleDragging;
            drag.OnDragEnd += d => isDragging = false;
        }

        private void HandleDragging(DPDrag d)
        {
            if (OnItemDragging != null)
            {
                OnItemDragging(transform);
            }
        }
    }
}
