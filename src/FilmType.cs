using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public enum FilmType { None, Animal, Pet, Bird, Chicken, Unicorn, Dragon, Snake, Crab }
}
