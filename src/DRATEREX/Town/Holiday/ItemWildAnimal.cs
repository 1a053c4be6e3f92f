using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class ItemWildAnimal : ItemDraggable
    {
        public WildAnimalTypes WildAnimalType { get { return default(WildAnimalTypes); } }
    }
}
