/*
 * Animates two sliding doors along local x. Opening moves the first door and then the second,
 * while closing moves the second back and then the first. Initialize records the closed positions
 * from the doors' placed positions before base setup. Running door tweens are killed before each
 * toggle and on destroy.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsHospitalAmbulanceDoor : SceneDoorBase
    {
        [SerializeField]
        private Transform firstDoor = null;

        [SerializeField]
        private Transform secondDoor = null;

        [SerializeField]
        private float firstDoorOpenX = 0;

        [SerializeField]
        private float secondDoorOpenX = 0;

        private float firstDoorClosedX;
        private float secondDoorClosedX;

        public override void Initialize()
        {
            // These values are read before base.Initialize runs and are the targets for every
            // close.
            firstDoorClosedX = firstDoor.localPosition.x;
            secondDoorClosedX = secondDoor.localPosition.x;
            base.Initialize();
        }

        protected override void ToggleDoorVisual(bool on)
        {
            // Killing the tweens first stops a half-finished move from continuing or firing its
            // chained callback during the opposite move.
            KillTween();
            if (on) 
            {
                DoLocalMove(firstDoor, firstDoorOpenX, () => 
                {
                    DoLocalMove(secondDoor, secondDoorOpenX);
                });
            }
            else
            {
                DoLocalMove(secondDoor, secondDoorClosedX, () => 
                {
                    DoLocalMove(firstDoor, firstDoorClosedX);
                });
            }
        }

        private void DoLocalMove(Transform doorToMove, float targetX, System.Action callback = null)
        {
            // The doors move at a constant 8 units per second plus 0.05 s; for example, a 2-unit
            // move takes 0.3 s, and a zero-distance move still gets a short tween that completes
            // and runs the callback.
            float duration = (Mathf.Abs(doorToMove.localPosition.x - targetX) / 8f + .05f);

            doorToMove.DOLocalMoveX(targetX, duration).SetEase(Ease.Linear)
            .OnComplete(delegate ()
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        private void KillTween()
        {
            firstDoor.DOKill();
            secondDoor.DOKill();
        }

        private void OnDestroy()
        {
            KillTween();
        }
    }
}
