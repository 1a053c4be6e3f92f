/*
 * Switches groups of objects, effects and an optional light between an on and an off state, with a
 * sound on each change. Initialize applies the serialized starting state and subscribes to the
 * scene-initialized event, whose handler sets isInit. The sound plays only once isInit is set, so
 * the state applied during setup is silent. The parameterless Toggle flips the stored state.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallLight : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private bool on = true;

        [SerializeField]
        private List<GameObject> onList = new List<GameObject>();

        [SerializeField]
        private List<GameObject> offList = new List<GameObject>();

        [SerializeField]
        private LightController light = null;

        [SerializeField]
        private float lightValue = 0.18f;

        [SerializeField]
        private List<EffectController> effectList = null;

        private bool isInit = false;

        public void Initialize()
        {
            if (Application.isPlaying)
            {
                // Removing before adding keeps repeated Initialize calls from leaving more than
                // one subscription.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
                Toggle(on);
            }
        }

        public void Toggle()
        {
            Toggle(!on);
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            isInit = true;
        }

        public void Toggle(bool isOn) 
        {
            // The new state is stored first, so the loops below and a later parameterless Toggle
            // see it.
            on = isOn;
            foreach (var item in onList)
            {
                item.SetActive(on);
            }

            foreach (var item in offList)
            {
                // offList objects are shown only while the light is off, the reverse of onList.
                item.SetActive(!on);
            }

            foreach (var item in effectList)
            {
                if (isOn)
                {
                    item.Play();
                }
                else
                {
                    item.Stop();
                }
            }

            // Unity's bool conversion is false for an unassigned or destroyed component, so the
            // light is optional.
            if (light)
            {
                if (on)
                {
                    // The same lightValue is passed to both Light and Dark.
                    light.Light(lightValue);
                }
                else
                {
                    light.Dark(lightValue);
                }
            }

            if (isInit)
            {
                LocalSceneManager.Instance.SoundPlayer.Play(on ? "General_Light_On" : "General_Light_Off", transform);
            }
        }
    }
}
