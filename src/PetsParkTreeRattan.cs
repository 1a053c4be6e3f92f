/*
 * Animates a tree vine with two SVG animators: an idle one replayed every 6 to 9 seconds and a tap
 * one that rolls the vine up or down. Each touch flips between idle and rolled up. Rolling up
 * schedules an automatic roll-down after 5 to 10 seconds, and a finished roll-down resumes the
 * idle cycle. Only one of the two renderers is enabled at a time. A touch also plays the effect
 * and the bush sound unless they are already playing.
 */
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Pets
{
    public class PetsParkTreeRattan : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private StreetSVGAnimator idleAnimator;
        [SerializeField]
        private StreetSVGAnimator tapAnimator;
        [SerializeField]
        private EffectController effect;

        private bool idle = true;
        private SVGRenderer idleRender;
        private SVGRenderer tapRender;

        public void Initialize()
        {
            // Outside play mode, nothing is cached, scheduled or subscribed.
            if (!Application.isPlaying)
                return;

            idleRender = idleAnimator.GetComponent<SVGRenderer>();
            tapRender = tapAnimator.GetComponent<SVGRenderer>();
            // The first idle play is delayed by a random 1 to 5 seconds.
            Invoke("PlayIdleAnimationRandomly", Random.Range(1f, 5f));
            GetComponentInChildren<DPRaycastReceiver>().OnTouch += HandleOnTouch;
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            idle = !idle;
            // Pending roll-down and idle timers are cancelled first, so a touch overrides any
            // scheduled change.
            CancelInvoke("RollDown");
            CancelInvoke("PlayIdleAnimationRandomly");
            if (idle)
            {
                RollDown();
            }
            else
            {
                RollUp();
                Invoke("RollDown", Random.Range(5f, 10f));
            }

            if (effect!=null && !effect.isPlaying())
            {
				effect.Play();
			}

            if(!LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying("AmusementPark_Bush"))
            {
				LocalSceneManager.Instance.SoundPlayer.Play("AmusementPark_Bush", transform);
            }
        }

        private void RollUp()
        {
            idleAnimator.Stop();
            idleRender.enabled = false;
            tapRender.enabled = true;
            // Removes a listener left by an interrupted roll-down, so it cannot restart the idle
            // cycle after this roll-up.
            tapAnimator.OnComplete.RemoveListener(OnRollDownFinish);
            tapAnimator.direction = true;
            tapAnimator.Play();
        }

        private void RollDown()
        {
            // Set here as well because the timed roll-down does not come from a touch.
            idle = true;
            idleRender.enabled = false;
            tapRender.enabled = true;
            tapAnimator.direction = false;
            tapAnimator.Play();
            // OnRollDownFinish removes this listener, so each roll-down resumes idle only once.
            tapAnimator.OnComplete.AddListener(OnRollDownFinish);
        }

        private void OnRollDownFinish(StreetSVGAnimator animator)
        {
            animator.OnComplete.RemoveListener(OnRollDownFinish);
            PlayIdleAnimationRandomly();
        }

        #region Idle animation
        private void PlayIdleAnimationRandomly()
        {
            PlayIdleAnimation();
            Invoke("PlayIdleAnimationRandomly", Random.Range(6f, 9f));
        }

        private void PlayIdleAnimation()
        {
            // The idle clip plays once from the start; repetition comes from the Invoke chain in
            // PlayIdleAnimationRandomly.
            idleAnimator.wrapMode = Core.WrapMode.ONCE;
            idleAnimator.progress = 0;
            idleAnimator.UpdateMesh();
            idleAnimator.Restart();
            idleRender.enabled = true;
            tapRender.enabled = false;
        }
        #endregion
    }
}
