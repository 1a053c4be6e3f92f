/*
 * Animates a pillar whose stone slides to an end marker and back when tapped, toggling a hidden
 * cat while the stone is away. A DOTween sequence moves the stone to the marker's Y, switches the
 * cat's visibility and plays a close sound, then moves the stone back to its starting Y. When the
 * sequence ends, it clears the busy flag and plays the cat animation if the cat is now shown.
 * PlayAnimation and RewindAnimation separately swap between the up and down SVG renders and
 * restart the matching one.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRidePillar : SaveableObjectStatic
    {
        [SerializeField]
        private StreetSVGAnimator upSVGAnimation;
        [SerializeField]
        private StreetSVGAnimator downSVGAnimation;
        [SerializeField]
        private DPTapChecker tapChecker;
        [SerializeField]
        private StreetSVGAnimator catAnimation;
        [SerializeField]
        private GameObject stone;
        [SerializeField]
        private GameObject cat;
        [SerializeField]
        private Transform moveEndPoint;

        private bool haveCat;
        private bool isMoving;
        private float moveEndPositionY;
        private float moveOriginalY;

        public override void Initialize()
        {
            base.Initialize();

            SwitchSVGState(false);

            // Both Y targets are captured once here, so the stone always returns to the height it
            // had at initialization.
            moveEndPositionY = moveEndPoint.position.y;
            moveOriginalY = stone.transform.position.y;

            if (Application.isPlaying)
            {
                tapChecker.OnTap += TapChecker_OnTap;
            }
        }

        private void OnDestroy()
        {
            tapChecker.OnTap -= TapChecker_OnTap;
        }

        private void TapChecker_OnTap(TapInfo obj)
        {
            // Taps during the four-second round trip, two seconds each way, are ignored.
            if (isMoving)
            {
                return;
            }

            isMoving = true;
            // Flipped before the move so that SetCatState, which runs between the two legs, shows
            // or hides the cat to match.
            haveCat = !haveCat;

            LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Burrow_Open");

            Sequence seq = DOTween.Sequence();
            seq.Append(MoveStone(moveEndPositionY).OnComplete(SetCatState)).Append(MoveStone(moveOriginalY));
            seq.OnComplete(FinishMove);
        }

        public void PlayAnimation()
        {
            if (upSVGAnimation)
            {
                SwitchSVGState(false);
                upSVGAnimation.Restart();
            }
        }

        public void RewindAnimation()
        {
            if (downSVGAnimation)
            {
                SwitchSVGState(true);
                downSVGAnimation.Restart();
            }
        }

        private void SwitchSVGState(bool isDown)
        {
            // Exactly one of the two renders is visible: true shows the down animation, false the
            // up one.
            downSVGAnimation.SvgRender.enabled = isDown;
            upSVGAnimation.SvgRender.enabled = !isDown;
        }

        private Tweener MoveStone(float moveY)
        {
            return stone.transform.DOMoveY(moveY, 2.0f);
        }

        private void SetCatState()
        {
            cat.SetActive(haveCat);
            LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Burrow_Close", transform);
        }

        private void FinishMove()
        {
            isMoving = false;

            stone.transform.DOKill();
            if (haveCat)
            {
                catAnimation.Restart();
            }
        }
    }
}
