/*
 * Once enabled, stretches this object between two points every frame: it sits at their midpoint,
 * points its right axis from left to right, and sets its x scale to their distance.
 */
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsParkJoint : MonoBehaviour
    {
        [SerializeField] private Transform leftPoint;
        [SerializeField] private Transform rightPoint;
        private bool enableFunction;
        private Transform myTransform;
        private Vector3 tempScale;

        public void ToggleFunction(bool enable)
        {
            enableFunction = enable;
            if (myTransform == null){
                myTransform = transform;
                // The first call caches the transform and its starting scale; the y and z of that
                // scale are kept from then on.
                tempScale = myTransform.localScale;
            }
        }

        private void Update()
        {
            if (enableFunction)
            {
                UpdateJointTransform();
            }
        }

        void UpdateJointTransform()
        {
            // Example: points at (0,0) and (4,3) give an x scale of 5 and a position of (2,1.5).
            tempScale.x = Vector3.Distance(leftPoint.position, rightPoint.position);
            myTransform.position = (leftPoint.position + rightPoint.position) / 2;
            myTransform.right = (rightPoint.position - leftPoint.position).normalized;
            myTransform.localScale = tempScale;
        }
    }
}
