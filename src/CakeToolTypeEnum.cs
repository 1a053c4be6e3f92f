using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public enum CakeToolTypeEnum { CakeMold, CookieMole, CupcakeMole }
}
