/*
 * Moves a chair slot between upPoint and downPoint in world Y on each touch and plays a sound.
 * Touches are ignored while a move is running.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterLiftChairSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        private Transform upPoint;
        [SerializeField]
        private Transform downPoint;

        private Tweener tween;
        /// <summary>
        /// Starts true, so the first touch lowers the chair.
        /// </summary>
        private bool isUpper = true;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (tween != null)
            {
                tween.Kill();
            }
        }

        public void OnTouch()
        {
            // No tween yet, or the last one has finished or been killed.
            if (tween == null || tween.IsActive() == false)
            {
                isUpper = !isUpper;
                float toY = isUpper == true ? upPoint.position.y : downPoint.position.y;

                tween = transform.DOMoveY(toY, 0.5f);
                LocalSceneManager.Instance.SoundPlayer.Play("OfficeChair", this.transform);
            }
        }
    }
}
