using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public enum ItemPetBodyPart { Head }
}
