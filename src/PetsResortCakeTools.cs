using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class PetsResortCakeTools : ItemDraggable
    {
        public CakeToolTypeEnum CurrentCakeToolType { get { return default(CakeToolTypeEnum); } }
        public bool CanBake { get { return false; } }
        public void BakeTheCake(Action callback) { }
    }
}
