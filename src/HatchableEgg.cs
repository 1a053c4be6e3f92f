using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class HatchableEgg : ItemDraggable
    {
        public static event Action OnEggDrag;
        public static event Action OnNoEggDragged;
        public float HatchProgress { get { return 0; } }
        public void SetHatchProgress(float progress) { }
        public void ChangeToPet() { }
        public bool HasPet() { return false; }
        public void SetColor(PetColor color) { }
        public void SetPattern(PetPattern pattern) { }
        public void SetInitializeState(ObjectState state) { }
    }
}
