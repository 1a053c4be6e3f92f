using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public interface IEggGuideInteract
    {
        Vector3 GetPosition();
        void ListenToInteract(Action<IEggGuideInteract> callback);
        void ToggleHint(bool on);
    }
}
