using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// A pet's look: its kind, its art set and the face shown on its face renderer.
    /// </summary>
    public class ItemPetVisual : MonoBehaviour
    {
        [SerializeField]
        private ItemPetType petType;
        [SerializeField]
        private PetSVGs svgs;
        [SerializeField]
        private SVGRenderer faceRender;

        public ItemPetType GetPetType()
        {
            return petType;
        }

        /// <summary>
        /// Shows the face; a duration above zero turns it back to Normal after that many seconds.
        /// </summary>
        public void SetFace(ItemPetFaceType face, float duration)
        {
            CancelInvoke("ShowNormalFace");
            faceRender.vectorGraphics = svgs.GetFace(face);
            if (duration > 0f)
            {
                Invoke("ShowNormalFace", duration);
            }
        }

        private void ShowNormalFace()
        {
            SetFace(ItemPetFaceType.Normal, 0f);
        }
    }
}
