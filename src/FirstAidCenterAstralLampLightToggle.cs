/*
 * Toggles a light on a quick tap. OnTouch records a deadline touchInterval seconds ahead, and
 * OnRelease flips lightOn and plays the on or off sound only when the release comes before that
 * deadline.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterAstralLampLightToggle : MonoBehaviour
    {
        [SerializeField] private GameObject lightOn;

        float overdueTime = 0.0f;
        [SerializeField] private float touchInterval = 0.2f;

        public void OnTouch()
        {
            overdueTime = Time.time + touchInterval;
        }

        public void OnRelease()
        {
            // Example: with touchInterval 0.2 and a touch at 10.0 s, a release at 10.15 s toggles
            // the light, while a release at 10.3 s does nothing.
            if(Time.time < overdueTime)
            {
                bool active = !lightOn.activeSelf;
                lightOn.SetActive(active);

                LocalSceneManager.Instance.SoundPlayer.Play(active ? "General_Light_On" : "General_Light_Off", transform);
            }
        }

    }
}
