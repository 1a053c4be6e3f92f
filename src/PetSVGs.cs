using System;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// One pet's art set: body parts indexed by ItemPetBodyPart, faces by ItemPetFaceType.
    /// </summary>
    [Serializable]
    public class PetSVGs
    {
        [SerializeField]
        private SVGAsset[] bodyParts;
        [SerializeField]
        private SVGAsset[] faces;

        public SVGAsset GetBodyPart(ItemPetBodyPart part)
        {
            return bodyParts[(int)part];
        }

        public SVGAsset GetFace(ItemPetFaceType face)
        {
            return faces[(int)face];
        }
    }
}
