using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    // Name invented: only reached as ItemPet.PetVisual.
    public class ItemPetVisual : MonoBehaviour
    {
        public ItemPetType GetPetType() { return default(ItemPetType); }
        public void SetFace(ItemPetFaceType face, float duration) { }
    }
}
