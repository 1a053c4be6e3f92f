using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterRopeHead : ObjectInitializer
    {
        protected Vector3 targetPosition;
        public virtual void OnTouch(DPCommon.DPRaycastHit hit) { }
        public virtual void OnRelease(DPCommon.DPTouch touch) { }
    }
}
