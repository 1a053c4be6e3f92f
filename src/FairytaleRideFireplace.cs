/*
 * Toggles the fire on each touch. The fire model scales up or down over one second with DOTween,
 * while Update cross-fades the lit and dark SVG sets over about one second. Touches are ignored
 * until that fade ends. The burning loop sound starts once the scene reports it is initialized,
 * and each toggle restarts or stops it.
 */
using DPCommon;
using DRATEREX.Town.Core;
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideFireplace : SaveableObjectStatic
    {
        [SerializeField]
        private SVGRenderer[] drakSVG;
        [SerializeField]
        private SVGRenderer[] lightSVG;
        [SerializeField]
        private Transform fireMold;
        [SerializeField]
        private DPRaycastReceiver touchEvent;

        /// <summary>
        /// False while a cross-fade runs; it blocks touches and makes Update advance the fade.
        /// </summary>
        private bool isFinish;
        private bool isAppear;
        /// <summary>
        /// Fade time elapsed so far, passed to ChangeSVGState as the alpha.
        /// </summary>
        private float addAlpha;
        private bool isOpen;
        private Color normalColor = Color.white;
        private Color disappearColor = new Color(1,1,1,0);

        /// <summary>
        /// Id of the current burning loop, used to stop it when the fire is turned off.
        /// </summary>
        private int fireSoundId;
 

        public override void Initialize()
        {
            base.Initialize();

            // Starts lit: the light SVGs are fully opaque, the dark ones transparent, and no fade
            // is pending.
            isOpen = true;
            isFinish = true;
            ChangeSVGState(true, 1);

            if (Application.isPlaying)
            {
                
                touchEvent.OnTouch += TouchEvent_OnTouch;

                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        void OnDestroy()
        {
            touchEvent.OnTouch -= TouchEvent_OnTouch;
        }

        void OnSceneInitialized()
        {
            // Unsubscribes itself so the burning sound is started from here only once.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            fireSoundId = PlayFireBurningSound();
        }

        private void TouchEvent_OnTouch(DPRaycastHit touch)
        {
            if (!isFinish)
            {
                return;
            }
            isOpen = !isOpen;

            if(isOpen && Application.isPlaying)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("Mountains_Campfire", this.transform);
                fireSoundId = PlayFireBurningSound();
            }
            else
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(fireSoundId);
            }

            ChangFireScale();
        }

        void ChangFireScale()
        {
            Vector3 scale = isOpen ? Vector3.one : Vector3.zero;
            fireMold.DOScale(scale, 1);
            isFinish = false;
            isAppear = isOpen;
            // Resetting addAlpha restarts the fade from 0, and isAppear fixes its direction.
            addAlpha = 0;
        }

        void ChangeFireState()
        {
            for (int index = 0; index < drakSVG.Length; index++)
            {
                drakSVG[index].enabled = !isOpen;
            }

            for (int index = 0; index < lightSVG.Length; index++)
            {
                lightSVG[index].enabled = isOpen;
            }
        }

        int PlayFireBurningSound()
        {
            return LocalSceneManager.Instance.SoundPlayer.Play("General_Fire_Burning", this.transform);
        }

        private void Update()
        {
            if (!isFinish)
            {
                addAlpha += Time.deltaTime;
                isFinish = ChangeSVGState(isAppear, addAlpha);
            }
        }

        bool ChangeSVGState(bool bAppear, float alpha)
        {
            // When appearing, the light SVGs take alpha and the dark ones 1 - alpha, and the other
            // way round when disappearing. For example, 0.3 s into turning on, the lights are at
            // 0.3 and the dark set at 0.7.
            normalColor.a = bAppear ? alpha : 1 - alpha;
            disappearColor.a = !bAppear ? alpha : 1 - alpha;

            for (int index =0; index <lightSVG.Length; index++)
            {
                lightSVG[index].color = normalColor;
            }

            for (int index = 0; index < drakSVG.Length; index++)
            {
                drakSVG[index].color = disappearColor;
            }

            return alpha >= 1;
        }


    }
}
