using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class Animal : ItemDraggable
    {
        public AnimalVisual AnimalVisual { get { return null; } }
        public bool IsSecretAnimal { get { return false; } }
        public bool IsHidden { get; set; }
        public ActionAreaAnimalHandSlot LeftHandArea { get { return null; } }
        public ActionAreaAnimalHandSlot RightHandArea { get { return null; } }
    }
}
