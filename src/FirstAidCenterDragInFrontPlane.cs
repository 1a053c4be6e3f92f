/*
 * Draws an object on a front sorting layer while it is dragged. On drag start it remembers the
 * current parent, moves the object under frontPlane, and adds a SortingGroup on the "FrontPlan"
 * layer at order 0. On drag end it removes that group and restores the saved parent, so a drag end
 * relies on the matching drag start having run first.
 */
using UnityEngine;
using DPCommon;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine.Rendering;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterDragInFrontPlane : MonoBehaviour, IInitializeable
    {
        [SerializeField] private DPDrag2D drag2D;

        [SerializeField] private Transform frontPlane;

        Transform oldParent;

        public void Initialize()
        {
            if(Application.isPlaying)
            {
                drag2D.OnDragStart -= OnDragStart;
                drag2D.OnDragStart += OnDragStart;

                drag2D.OnDragEnd -= OnDragEnd;
                drag2D.OnDragEnd += OnDragEnd;
            }
        }

        void OnDragStart(DPDrag drag)
        {
            oldParent = transform.parent;

            transform.SetParent(frontPlane);

            var sortingGroup = gameObject.AddComponent<SortingGroup>();
            sortingGroup.sortingLayerName = "FrontPlan";
            sortingGroup.sortingOrder = 0;
        }

        void OnDragEnd(DPDrag drag)
        {       
            // DestroyImmediate removes the SortingGroup before the reparenting on the next line,
            // so the object does not keep the front layer after it returns to its old parent.
            DestroyImmediate(gameObject.GetComponent<SortingGroup>());
     
            transform.SetParent(oldParent);
        }
    }
}
