using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Base of the drag behaviours: holds their settings.
    /// </summary>
    public class DPDrag : MonoBehaviour
    {
        [SerializeField]
        private DPDragSettings settings = new DPDragSettings();

        public DPDragSettings Settings { get { return settings; } }
    }
}
