using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An animal's look: whether it is a child, and the face shown on its face renderer.
    /// </summary>
    public class AnimalVisual : MonoBehaviour
    {
        [SerializeField]
        private bool isChild;
        [SerializeField]
        private SVGRenderer faceRender;
        /// <summary>
        /// Face art indexed by AnimalFaceType.
        /// </summary>
        [SerializeField]
        private SVGAsset[] faces;

        public bool IsChild { get { return isChild; } }

        /// <summary>
        /// Shows the face; a duration above zero turns it back to Normal after that many seconds.
        /// </summary>
        public void SetFace(AnimalFaceType face, float duration)
        {
            CancelInvoke("ShowNormalFace");
            faceRender.vectorGraphics = faces[(int)face];
            if (duration > 0f)
            {
                Invoke("ShowNormalFace", duration);
            }
        }

        private void ShowNormalFace()
        {
            SetFace(AnimalFaceType.Normal, 0f);
        }
    }
}
