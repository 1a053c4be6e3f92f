/*
 * Animates a tree sprite by enabling one renderer at a time and restarting its animator. While in
 * Idle, Update picks a random idle pose every five seconds; PlayHappyAnimation leaves Idle, plays
 * turn-left once and chains turn-right through a one-shot completion listener. Listeners on the
 * turn-left animator's OnComplete are added for each run and remove themselves when they fire.
 */
using UnityEngine;
using SVGImporter;
using DG.Tweening;
using DPCommon;
using System;

using DRATEREX.Town.Core;
using DRATEREX.Town.General;

namespace DRATEREX.Town.Pets
{
    public class PetResortDoorTree : ObjectInitializer
    {
        [SerializeField]
        private StreetSVGAnimator earAnimation;
        [SerializeField]
        private StreetSVGAnimator turnLeftAnimation;
        [SerializeField]
        private StreetSVGAnimator turnRightAnimation;
        [SerializeField]
        private StreetSVGAnimator riseHandAnimation;
        [SerializeField]
        private StreetSVGAnimator realeseHandAnimation;
        [SerializeField]
        private SVGRenderer normalSVG;

        /// <summary>
        /// Renderers fetched from the animators in Initialize; each starts hidden, so only
        /// normalSVG shows at first.
        /// </summary>
        private SVGRenderer earSVG;
        private SVGRenderer turnLeftSVG;
        private SVGRenderer turnRightSVG;
        private SVGRenderer riseHandSVG;
        private SVGRenderer realeseHandSVG;
		
        private TreeStateEnum currentTreeState;

        /// <summary>
        /// Seconds spent in Idle since the last idle pose; compared with IntervalTime, which is 5
        /// seconds.
        /// </summary>
        private float addTime = 0;
        private float IntervalTime = 5;

        public override void Initialize()
        {
            base.Initialize();
            this.earSVG = this.earAnimation.GetComponent<SVGRenderer>();
            this.earSVG.enabled = false;

            this.turnLeftSVG = this.turnLeftAnimation.GetComponent<SVGRenderer>();
            this.turnLeftSVG.enabled = false;
            
            this.turnRightSVG = this.turnRightAnimation.GetComponent<SVGRenderer>();
            this.turnRightSVG.enabled = false;
            
            this.riseHandSVG = this.riseHandAnimation.GetComponent<SVGRenderer>();
            this.riseHandSVG.enabled = false;
            
            this.realeseHandSVG = this.realeseHandAnimation.GetComponent<SVGRenderer>();
            this.realeseHandSVG.enabled = false;

            this.normalSVG.enabled = true;
            this.currentTreeState = TreeStateEnum.Idle;
        }
		
        void Update()
        {
			if(currentTreeState == TreeStateEnum.Idle)
            {
                this.addTime += Time.deltaTime;

                // The comparison is strictly greater, so at 60 fps with deltaTime near 0.0167 the
                // pose changes on about the 301st frame, and then the timer restarts from zero.
                if (this.addTime > this.IntervalTime)
                {
                    this.addTime = 0;
                    this.PlayRandomIdleAnimation();
                }
                
            }
        }
		
		/// <summary>
		/// Clears every OnComplete listener on the turn-left animator, covering whichever one-shot
		/// listener is still pending.
		/// </summary>
		private void OnDestroy()
		{
			this.turnLeftAnimation.OnComplete.RemoveAllListeners();
		}
		
        /// <summary>
        /// Casts the integer straight to TreeStateEnum; any value other than Idle pauses the idle
        /// timer in Update.
        /// </summary>
        public void SetTreeState(int treeState)
        {
            this.currentTreeState = (TreeStateEnum)treeState;
        }
		
		public void PlayHappyAnimation()
		{
            // The happy run uses ONCE where the idle branch uses PING_PONG, and both reset
            // direction to forward.
            this.turnLeftAnimation.wrapMode = DRATEREX.Town.Core.WrapMode.ONCE;
            this.turnLeftAnimation.direction = true;
            this.currentTreeState = TreeStateEnum.Happy;
            // Zeroing the timer means that when the state returns to Idle, the next idle pose
            // waits a full interval.
            this.addTime = 0;
            this.DisableAllSVG();
            this.PlayAnimation(this.turnLeftSVG, this.turnLeftAnimation);
            // An idle turn-left cut short here no longer shows the normal sprite when it ends.
            this.turnLeftAnimation.OnComplete.RemoveListener(OnCompleteTurnLeftAnimationToSetSVG);
            this.turnLeftAnimation.OnComplete.AddListener(OnCompleteTurnLeftAnimationToPlayNext);
            LocalSceneManager.Instance.SoundPlayer.Play("PetResort_CatTree_Animate", this.transform);
        }

        private void PlayRandomIdleAnimation()
        {
            // Range covers [0,3], giving three equally likely outcomes: plain sprite, ear twitch
            // or turn-left ping-pong (which also takes 3 itself).
            float value = UnityEngine.Random.Range(0f, 3f);
            this.DisableAllSVG();
            if (value < 1f)
            {
                this.normalSVG.enabled = true;
            }
            else if (value < 2f)
            {
                this.PlayAnimation(this.earSVG, this.earAnimation);
            }
            else
            {
                this.turnLeftAnimation.wrapMode = DRATEREX.Town.Core.WrapMode.PING_PONG;
                this.turnLeftAnimation.direction = true;
                this.PlayAnimation(this.turnLeftSVG, this.turnLeftAnimation);
                // Added after Restart, and removed again by the handler itself when turn-left
                // completes.
                this.turnLeftAnimation.OnComplete.AddListener(OnCompleteTurnLeftAnimationToSetSVG);
            }
        }
		
		/// <summary>
		/// Removes itself first so that later turn-left completions, such as idle ones, do not
		/// start turn-right again.
		/// </summary>
		private void OnCompleteTurnLeftAnimationToPlayNext(StreetSVGAnimator avtiveAnimation)
		{
			this.turnLeftAnimation.OnComplete.RemoveListener(OnCompleteTurnLeftAnimationToPlayNext);
			this.turnLeftSVG.enabled = false;
			this.PlayAnimation(this.turnRightSVG, this.turnRightAnimation);
		}
		
		private void OnCompleteTurnLeftAnimationToSetSVG(StreetSVGAnimator avtiveAnimation)
		{
			this.turnLeftAnimation.OnComplete.RemoveListener(OnCompleteTurnLeftAnimationToSetSVG);
			this.normalSVG.enabled = true;
		}
        private void PlayAnimation(SVGRenderer activeSVG, StreetSVGAnimator avtiveAnimation)
        {
            avtiveAnimation.ResetFrame();
            avtiveAnimation.Restart();
            activeSVG.enabled = true;
        }
        /// <summary>
        /// Hides every renderer including normalSVG; callers then enable the one to show.
        /// </summary>
        private void DisableAllSVG()
        {
            this.earSVG.enabled = false;
            this.turnLeftSVG.enabled = false;
            this.turnRightSVG.enabled = false;
            this.riseHandSVG.enabled = false;
            this.realeseHandSVG.enabled = false;
            this.normalSVG.enabled = false;
        }
        private void StopAllAnimation()
        {
            this.earAnimation.Stop();
            this.turnLeftAnimation.Stop();
            this.turnRightAnimation.Stop();
            this.riseHandAnimation.Stop();
            this.realeseHandAnimation.Stop();
        }
    }
}
