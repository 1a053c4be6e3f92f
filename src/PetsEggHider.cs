/*
 * Slides a cover between its starting position and openReference on each tap. A tap while Closed
 * enables the action areas and opens the cover. A tap while Open closes it and disables the areas
 * only once it arrives. Taps are ignored while the cover is Moving.
 */
using System;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsEggHider : MonoBehaviour, IInitializeable
    {
        private enum State
        {
            Closed,
            Moving,
            Open
        }

        /// <summary>
        /// In units per second; each move lasts its distance divided by this.
        /// </summary>
        private const float MOVE_SPEED = 5;
        [SerializeField]
        private DPTapChecker tapChecker;
        [SerializeField]
        private ActionArea[] areas;
        [SerializeField]
        private Transform transformToMove;
        [SerializeField]
        private Transform openReference;

        private State currentState;
        private Vector3 closedPosition;
        private Vector3 openPosition;

        public void Initialize()
        {
            if (Application.isPlaying)
            {
                // The closed position is wherever the cover sits when it is initialized.
                closedPosition = transformToMove.position;
                openPosition = openReference.position;
                ToggleAreas(false);
                tapChecker.OnTap += HandleOnTap;
            }
        }

        private void OnDestroy()
        {
            KillTween();
        }

        private void HandleOnTap(TapInfo tap)
        {
            ToggleCover();
        }

        private void ToggleCover()
        {
            if (currentState == State.Closed)
            {
                currentState = State.Moving;
                // Areas become usable as soon as opening starts, but when closing they stay
                // enabled until the move ends.
                ToggleAreas(true);
                ToggleMove(true, () =>
                {
                    currentState = State.Open;
                });
            }
            else if (currentState == State.Open)
            {
                currentState = State.Moving;
                ToggleMove(false, () =>
                {
                    ToggleAreas(false);
                    currentState = State.Closed;
                });
            }
        }

        private void ToggleMove(bool open, System.Action callback)
        {
            // Any tween still running on the cover is stopped before a new one starts.
            KillTween();

            Vector3 target = open ? openPosition : closedPosition;
            string eventName = "EnchantedCafe_Burrow_" + (open ? "Open" : "Close");
            LocalSceneManager.Instance.SoundPlayer.Play(eventName, transform);
            // Example: a target 10 units away takes 2 seconds; a cover already at the target gets
            // a duration of zero.
            float duration = Vector3.Distance(transformToMove.position, target) / MOVE_SPEED;
            transformToMove.DOMove(target, duration).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                callback();
            });
        }

        private void ToggleAreas(bool on)
        {
            for (int i = 0; i < areas.Length; i++)
            {
                areas[i].ToggleArea(on ? ObjectState.Active : ObjectState.InActive, true);
            }
        }

        private void KillTween()
        {
            transformToMove.DOKill();
        }
    }
}
