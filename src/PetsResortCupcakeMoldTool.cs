using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    // CakeArea differs from PetsResortCakeMoldTool.CakeArea (single object vs indexed), so it is declared per class.
    public class PetsResortCupcakeMoldTool : PetsResortCakeTools
    {
        public ActionAreaAttach CakeArea;
        public bool HaveCupCake { get { return false; } }
        public bool HaveCupCakeMold { get { return false; } }
        public bool IsFoodInCup { get { return false; } }
        public void SetOriginalSortingOrder() { }
    }
}
