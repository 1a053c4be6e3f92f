/*
 * Works a ride's lever. A touch on the lever swings it one way and starts the ride, and a touch on
 * the machine body is passed on as a drag. Enabling swings the lever back and pulses its colour as
 * a hint. Callbacks come from Setup, which must run before any touch or enable. The colliders are
 * off while the lever moves and come back on only after the return swing finishes.
 */
using UnityEngine;
using DPCommon;
using System;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class PetsParkMachineButton : MonoBehaviour
    {
        [SerializeField] private DPRaycastReceiver buttonReceiver;
        [SerializeField] private DPRaycastReceiver machineReceiver;
        [SerializeField] private SVGImporter.SVGRenderer buttonRender;
        [SerializeField] private Transform joystick;

        private Action OnTouch;
        private Action<DPRaycastHit> OnDrag;
        private Color activeColor;
        private Color inactiveColor;
        private Tweener hintTweener;

        public void Setup(Action touchCallback, Action<DPRaycastHit> dragCallback)
        {
            OnTouch = touchCallback;
            OnDrag = dragCallback;
            if (buttonReceiver != null)
                buttonReceiver.OnTouch += HandleOnButtonTouch;
            if (machineReceiver != null)
                machineReceiver.OnTouch += HandleOnMachineTouch;

            if (buttonRender != null)
            {
                activeColor = buttonRender.color;
                // Half brightness with alpha forced back to 1, since scaling a Color also scales
                // alpha; (1,0.8,0.2,1) gives (0.5,0.4,0.1,1).
                inactiveColor = activeColor * 0.5f;
                inactiveColor.a = 1f;
            }
            
            // The button starts in the inactive colour.
            ChangeRenderColor(0f);
        }

        public void ToggleEnable(bool enable)
        {
            if (enable)
            {
                // Colliders come back only after the 0.5 s return swing, so the lever cannot be
                // pressed mid-turn.
                TurnLeft(() => ToggleColliders(true));
            }
            else
            {
                ToggleColliders(false);
            }

            ToggleButtonHint(enable);
        }

        void ToggleColliders(bool enable)
        {
            if (buttonReceiver != null)
                buttonReceiver.GetComponent<Collider2D>().enabled = enable;
            if (machineReceiver != null)
                machineReceiver.GetComponent<Collider2D>().enabled = enable;
        }

        void HandleOnMachineTouch(DPRaycastHit touch)
        {
            OnDrag(touch);
        }

        void HandleOnButtonTouch(DPRaycastHit touch)
        {
            TurnRight(OnTouch);
        }

        void TurnLeft(Action callback)
        {
            // Without a button renderer there is no swing and the callback runs at once; the sound
            // plays either way.
            if (buttonRender != null)
            {
                joystick.DOLocalRotate(new Vector3(0, 0, 20), 0.5f).OnComplete(()=> {
                    callback();
                });
            }
            else
            {
                callback();
            }
            LocalSceneManager.Instance.SoundPlayer.Play("General_Lever_Off", this.transform);
        }

        void TurnRight(Action callback)
        {
            // Colliders go off first so a second press during the turn is not taken; they come
            // back through ToggleEnable(true).
            ToggleColliders(false);

            if (buttonRender != null)
            {
                joystick.DOLocalRotate(new Vector3(0, 0, -20), 0.5f).OnComplete(()=> {
                    callback();
                });
            }
            else
            {
                callback();
            }

            LocalSceneManager.Instance.SoundPlayer.Play("General_Lever_On", this.transform);
        }

        void ToggleButtonHint(bool on)
        {
            if (on){
                // Loops between the inactive colour (0) and the active colour (1), one second each
                // way.
                hintTweener = DOTween.To(ChangeRenderColor, 0f, 1f, 1f).SetLoops(-1, LoopType.Yoyo);
            }else{
                KillHintTween();
                ChangeRenderColor(0f);
            }
        }

        void KillHintTween()
        {
            if (hintTweener != null && hintTweener.IsPlaying())
                hintTweener.Kill();
        }

        void ChangeRenderColor(float lerp)
        {
            if(buttonRender != null)
                buttonRender.color = Color.Lerp(inactiveColor, activeColor, lerp);
        }

        void OnDestroy()
        {
            // Kills the lever turn, so its callback does not run after the machine is gone.
            this.joystick.DOKill();
            // Stops the looping colour tween from writing to the renderer after destruction.
            KillHintTween();
        }
    }
}
