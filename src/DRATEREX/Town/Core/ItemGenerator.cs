using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Makes new items: a copy of one of its templates, picked at random, at its own position.
    /// </summary>
    public class ItemGenerator : MonoBehaviour
    {
        /// <summary>
        /// Items to copy (kept inactive in the scene).
        /// </summary>
        [SerializeField]
        private ItemDraggable[] templates;

        /// <summary>
        /// Makes an active, initialized item; false when there is no template.
        /// </summary>
        public bool DoGenerate(out ItemDraggable item)
        {
            item = null;
            if (templates.Length == 0)
            {
                return false;
            }
            ItemDraggable template = templates[Random.Range(0, templates.Length)];
            item = Instantiate(template, transform.position, Quaternion.identity);
            item.gameObject.SetActive(true);
            item.Initialize();
            return true;
        }
    }
}
