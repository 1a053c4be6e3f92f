using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class PetSVGs
    {
        public SVGImporter.SVGAsset GetBodyPart(ItemPetBodyPart part) { return null; }
        public SVGImporter.SVGAsset GetFace(ItemPetFaceType face) { return null; }
    }
}
