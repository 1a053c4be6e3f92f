using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ItemPet : ItemDraggable
    {
        public ItemPetVisual PetVisual { get { return null; } }
        public ActionAreaAttach HatArea { get { return null; } }
        public void Poop() { }
    }
}
