/*
 * Walks an armoured guard out to a target point and back again while the spell book is open. A
 * walk loops the move animation for its configured loop count and, in parallel, tweens target
 * linearly over the same total time. On arrival the guard shows the hit pose and a stop sound,
 * stands back up after 2 s and, if the book is still open, walks back 3 s later. Getting home with
 * the book open starts another walk after 2 s. currentMoveState gates the entry points, and
 * cacheMoveInvoke holds the pending scheduled restart so that either walk can cancel it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideGuard : Core.SaveableObjectStatic
    {
        /// <summary>
        /// Idle means resting at home; MoveIdle means standing at the target waiting for the book
        /// to open again.
        /// </summary>
        private enum MoveStateEnum
        {
            Idle,
            Move,
            Hit,
            Back,
            MoveIdle

        }

        [SerializeField]
        private Core.StreetSVGAnimator  guardMoveAnimation;

        [SerializeField]
        private Core.StreetSVGAnimator  guardHitAnimation;

        [SerializeField]
        private Core.StreetSVGAnimator  guardBackStandAnimation;

        [SerializeField]
        private Transform               targetPoint;
        
        [SerializeField]
        private FairytaleRideSpellBook  spellBook;

        [SerializeField]
        private Transform               target;

        /// <summary>
        /// The tween length matches the full looped animation; for example, a Duration of 1.5 with
        /// 4 loops gives a 6 s walk.
        /// </summary>
        private float                   animationLength;

        private Vector3                 originalPosition;

        private MoveStateEnum           currentMoveState;

        private bool                    isOpenedSpellBook;

        private int                     playAnimationCount;

        private int                     maxMoveAnimationCount;

        private IEnumerator             cacheMoveInvoke;

        /// <summary>
        /// Minus one means no stop sound has been started yet.
        /// </summary>
        private int                     soundId = -1;

        public override void Initialize()
        {
            base.Initialize();
            currentMoveState                        = MoveStateEnum.Idle;
            // Outside play mode this only selects the move renderer, so the guard shows its
            // walking pose at rest.
            ChangeSVGState(MoveStateEnum.Move);

            if (Application.isPlaying)
            {
                animationLength                     = guardMoveAnimation.Duration * guardMoveAnimation.loops;

                maxMoveAnimationCount               = guardMoveAnimation.loops;
                originalPosition                    = transform.position;
                spellBook.OnBookStateChange.AddListener(OnBookStateChange);
                guardBackStandAnimation.OnComplete.AddListener(OnCompleteGuardBackStandAnimation);
                guardMoveAnimation.OnComplete.AddListener(OnCompleteGuardMoveAnimation);
                
                
            }
        }

        private void OnDestroy()
        {
            spellBook.OnBookStateChange.RemoveListener(OnBookStateChange);
            target.DOKill();
            guardBackStandAnimation.OnComplete.RemoveListener(OnCompleteGuardBackStandAnimation);
            guardMoveAnimation.OnComplete.RemoveListener(OnCompleteGuardMoveAnimation);
        }

        public void GuardMove(bool bFource = false)
        {
            if (!bFource && currentMoveState != MoveStateEnum.Idle)
            {
                return;
            }
            // Cancelling the pending restart keeps a forced walk from being followed by a second
            // one when the timer fires.
            InvokeHelper.CancelInvoke(cacheMoveInvoke);
            currentMoveState        = MoveStateEnum.Move;
            ChangeSVGState(currentMoveState);
            // Counts from 1 because the Restart below already begins the first loop.
            playAnimationCount      = 1;
            guardMoveAnimation.direction = true;
            guardMoveAnimation.Restart();
            GuardMoveAnimation();
        }

        public void GuardBack(bool bFource = false)
        {
            if (!bFource && currentMoveState != MoveStateEnum.MoveIdle)
            {
                return;
            }
            InvokeHelper.CancelInvoke(cacheMoveInvoke);
            // Both walks use the Move state, so neither walk can be started without force while
            // the guard is walking.
            currentMoveState        = MoveStateEnum.Move;
            ChangeSVGState(currentMoveState);
            playAnimationCount      = 1;
            guardMoveAnimation.direction = false;
            guardMoveAnimation.Restart();
            GuardBackAnimation();
        }

        private void OnCompleteGuardMoveAnimation(Core.StreetSVGAnimator animator)
        {
            // Restarts the animator until the count reaches the loop count. With 3 loops it plays
            // passes 1, 2 and 3, then the count resets to 0, ending about when the tween does.
            if (playAnimationCount < maxMoveAnimationCount)
            {
                playAnimationCount++;
                guardMoveAnimation.Restart();
            }
            else
            {
                playAnimationCount  = 0;
            }
        }

        private void GuardMoveAnimation()
        {
            target.DOMove(targetPoint.position, animationLength).OnComplete(OnCompleteMove).SetEase(Ease.Linear);            
        }

        private void GuardBackAnimation()
        {
            target.DOMove(originalPosition, animationLength).OnComplete(OnCompleteBack).SetEase(Ease.Linear);
        }

        private void OnCompleteMove()
        {
            currentMoveState                            = MoveStateEnum.Hit;
            ChangeSVGState(currentMoveState);
            guardHitAnimation.Restart();
            // Any earlier stop sound is stopped before a new one starts.
            StopSound();
            soundId                                     = Core.LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Armor_Stop", transform);
            // The hit pose is held for 2 s before the guard stands back up.
            InvokeHelper.Invoke(PlayBackStandAnimation, 2f);
        }

        private void PlayBackStandAnimation()
        {
            currentMoveState                            = MoveStateEnum.Back;

            ChangeSVGState(currentMoveState);
            guardBackStandAnimation.Restart();
        }

        /// <summary>
        /// Reaching home while the book is still open starts the next walk after 2 s, if the book is
        /// open still; otherwise the guard rests in Idle.
        /// </summary>
        private void OnCompleteBack()
        {
            if (isOpenedSpellBook)
            {
                // GuardMove is forced because the state is still Move from the walk back, and the
                // normal check accepts only Idle.
                cacheMoveInvoke     = InvokeHelper.Invoke(()=> { if (isOpenedSpellBook) GuardMove(true); else currentMoveState = MoveStateEnum.Idle; }, 2f);
            }
            else
            {
                currentMoveState    = MoveStateEnum.Idle;
            }
        }

        /// <summary>
        /// Closing only records the flag; the current walk finishes, and the completion handlers
        /// read the flag to decide whether to continue. Opening the book sends an Idle guard out
        /// and a MoveIdle guard home.
        /// </summary>
        private void OnBookStateChange(bool isOpen)
        {
            isOpenedSpellBook = isOpen;
            if (isOpen)
            {
                if (currentMoveState == MoveStateEnum.Idle)
                {
                    GuardMove(true);
                }
                else if (currentMoveState == MoveStateEnum.MoveIdle)
                {
                    GuardBack(true);
                }
            }
        }

        private void OnCompleteGuardBackStandAnimation(Core.StreetSVGAnimator animator)
        {
            if (isOpenedSpellBook)
            {
                // Waits 3 s at the target before the walk back; the handle is stored so GuardMove
                // or GuardBack can cancel it.
                cacheMoveInvoke     = InvokeHelper.Invoke(() => { GuardBack(true); }, 3f);
            }
            else
            {
                // With the book closed the guard stays at the target until the book opens again.
                currentMoveState    = MoveStateEnum.MoveIdle;
            }
        }

        private void ChangeSVGState(MoveStateEnum moveState)
        {
            // Only the renderer matching the state is shown. Callers pass only Move, Hit or Back,
            // so when the guard rests, the last walking or standing pose stays visible.
            guardMoveAnimation.SvgRender.enabled = moveState == MoveStateEnum.Move;
            guardHitAnimation.SvgRender.enabled = moveState == MoveStateEnum.Hit;
            guardBackStandAnimation.SvgRender.enabled = moveState == MoveStateEnum.Back;
        }

        private void StopSound()
        {
            // Ids of zero or below count as no sound.
            if (soundId > 0)
            {
                Core.LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
            }
        }
    }
}
