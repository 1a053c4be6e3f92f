/*
 * Moves a book prop with the spell book. While the book is open, the prop flies from one random
 * point to the next inside a collider's bounds without end. When the book closes, its tweens are
 * killed and it plays its idle animation where it stopped.
 */
using System;
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideFlyBook : MonoBehaviour
    {
        [SerializeField]
        private StreetSVGAnimator bookIdleAnimation;
        [SerializeField]
        private StreetSVGAnimator bookFlyAnimation;
        [SerializeField]
        private BoxCollider2D area;
        [SerializeField]
        private float moveSpeed = 0.1f;
        [SerializeField]
        private FairytaleRideSpellBook spellBook;

        private enum ActionTypeEnum
        {
            Fly,
            Idle
        }

        private void Awake()
        {
            // Subscribing waits until the scene is initialized. The handler then removes itself,
            // so it subscribes once.
            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            spellBook.OnBookStateChange.AddListener(OnBookStateChange);
        }

        private void OnDestroy()
        {
            spellBook.OnBookStateChange.RemoveListener(OnBookStateChange);
        }

        private void OnBookStateChange(bool isOpen)
        {
            // Killing the running move ends the flight chain on close and stops a second chain
            // from stacking when the book reopens.
            transform.DOKill();
            if (isOpen)
            {
                Fly();
            }
            else
            {
                Idle();
            }
        }

        protected void GetNewPosition(ref Vector2 targetPosition)
        {
            // The target is drawn from the collider's axis-aligned world bounding box.
            targetPosition.x = UnityEngine.Random.Range(area.bounds.min.x, area.bounds.max.x);
            targetPosition.y = UnityEngine.Random.Range(area.bounds.min.y, area.bounds.max.y);
        }

        protected void Fly()
        {
            PlayFlyAnimation();
            Vector2 itemPosition = Vector2.one;
            GetNewPosition(ref itemPosition);
            // The base move time is scaled by a random 0.8 to 1.2 and then divided by moveSpeed.
            // With the default 0.1, a base of 1 second at a factor of 1.0 lasts 10 seconds, so
            // smaller moveSpeed values mean slower flight.
            float moveTime = ItemTweener.GetMoveTime(transform.position, itemPosition) * UnityEngine.Random.Range(0.8f, 1.2f);
            // OnComplete calls Fly again, so the flight repeats until DOKill stops it.
            transform.DOMove(itemPosition, moveTime * 1 / moveSpeed).SetEase(Ease.Linear).OnComplete(Fly);

        }

        protected void Idle()
        {
            PlayIdleAnimation();
        }

        private void PlayIdleAnimation()
        {
            bookIdleAnimation.SvgRender.enabled = true;
            bookFlyAnimation.SvgRender.enabled = false;
            bookIdleAnimation.Restart();
        }

        private void PlayFlyAnimation()
        {
            bookIdleAnimation.SvgRender.enabled = false;
            bookFlyAnimation.SvgRender.enabled = true;
            bookFlyAnimation.Restart();
        }
    }
}
