/*
 * Static saveable object with no behaviour of its own beyond base initialization; play mode adds
 * nothing.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideBox : SaveableObjectStatic
    {


        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {


            }
        }

        void OnDestroy()
        {

        }
    }
}
