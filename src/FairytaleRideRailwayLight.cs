/*
 * Drives a set of red and green signal lights that are kept in opposite on/off states, flipped by
 * each SwitchSignalLight call.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideRailwayLight : SaveableObjectStatic
    {
        [SerializeField]
        private SVGImporter.SVGRenderer[] redLight;
        [SerializeField]
        private SVGImporter.SVGRenderer[] greenLight;

        private bool isOpenSign;

        public override void Initialize()
        {
            base.Initialize();

            // Set to true so that the toggle below leaves it false, which means red lights on and
            // green lights off after initialization.
            isOpenSign = true;
            SwitchSignalLight();
        }

        public void SwitchSignalLight()
        {
            isOpenSign = !isOpenSign;

            for (int i = 0; i < redLight.Length; ++i)
            {
                redLight[i].enabled = !isOpenSign;
            }

            for (int i = 0; i < greenLight.Length; ++i)
            {
                greenLight[i].enabled = isOpenSign;
            }
        }
    }
}
