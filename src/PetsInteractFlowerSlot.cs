/*
 * Base bounce slot for flowers that open while an interactable item hovers over them and close
 * after autoCloseDelay seconds without hovering. Each hover resets the countdown, and Update
 * counts it down while hover checking is on and the flower is open. A drop of an interactable item
 * goes to DoInteract; anything else bounces. Triggering an action turns hover checking off, and an
 * interruption turns it back on 1.5 seconds later.
 */
using System;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public abstract class PetsInteractFlowerSlot : TownBounceSlot
	{
		[Header("Animations")]
		[SerializeField]
		protected StreetSVGAnimator[] openAnimators;
		[SerializeField]
		private float autoCloseDelay = 2f;
		private System.Action AnimationCallback;

		protected bool open;
		protected bool checkHovering = true;
		private float? closeFlowerCountdown;

		protected void CloseFlower()
		{
			closeFlowerCountdown = null;
			open = false;
			ToggleAnimation(false, OnCloseAnimationFinish);
		}

		/// <summary>
		/// Subclasses can override this; CloseFlower passes it as the callback run when the close
		/// animation completes.
		/// </summary>
		protected virtual void OnCloseAnimationFinish()
		{
			
		}

		protected abstract void OnOpenAnimatorToggle(bool open);
		
		public override void OnItemHovering(ItemDraggable itemDraggable)
		{
			base.OnItemHovering(itemDraggable);

			if(checkHovering && IsInteractable(itemDraggable))
			{
				// The countdown restarts on every hover, so the flower stays open while an egg
				// lingers over it.
				closeFlowerCountdown = autoCloseDelay;
				if(!open)
				{
					open = true;
					ToggleAnimation(true, null);
				}
			}
		}

		protected override void TriggerBounce(ItemDraggable item)
		{
			if(IsInteractable(item))
			{
				DoInteract(item);
			}
			else
			{
				DoBounce(item);
			}
		}

		protected virtual void DoInteract(ItemDraggable item)
		{
			
		}

		protected virtual void DoBounce(ItemDraggable item)
		{
			base.TriggerBounce(item);
		}
		
		protected override void OnActionTriggered (ItemDraggable itemDraggable)
		{
			base.OnActionTriggered(itemDraggable);
			// Cancels a pending re-enable from an earlier interruption so it cannot switch
			// hovering back on in the middle of an action.
			CancelInvoke("EnableCheckHovering");
			checkHovering = false;
			LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Flower_Spit", transform);
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			Invoke("EnableCheckHovering", 1.5f);
		}

		protected virtual bool IsInteractable(ItemDraggable item)
		{
			return item is HatchableEgg;
		}
		
		void EnableCheckHovering()
		{
			checkHovering = true;
		}
		
		void Update()
		{
			UpdateCloseFlowerCountdown();
		}
		
		void UpdateCloseFlowerCountdown()
		{
			if(checkHovering && open && closeFlowerCountdown.HasValue)
			{
				// With a delay of 2, the flower closes on the first frame after about 2 seconds
				// without a hover.
				if(closeFlowerCountdown != null && closeFlowerCountdown > 0f)
				{
					closeFlowerCountdown -= Time.deltaTime;
				}
				else
				{
					CloseFlower();
				}
			}
		}
		
		protected void ToggleOpenAnimatorRenders(bool on, float normalizedProgress = -1f)
		{
			foreach(StreetSVGAnimator animator in openAnimators)
			{
				animator.SvgRender.enabled = on;
				// A non-negative progress stops each animator at that fraction of its duration;
				// for example, 0.5 puts it at the midpoint.
				if(normalizedProgress >= 0f)
				{
					animator.Stop();
					animator.progress = animator.Duration * normalizedProgress;
				}
			}
		}

		protected void ToggleAnimation(bool open, System.Action callback)
		{
			// A callback still pending from an earlier toggle runs now, before the new one
			// replaces it.
			if(AnimationCallback != null)
			{
				AnimationCallback();
			}

			OnOpenAnimatorToggle(open);
			
			AnimationCallback = callback;
			// Completion is read from the first animator only, and OnAnimationFinish removes the
			// listener when it fires.
			openAnimators[0].OnComplete.AddListener(OnAnimationFinish);

			foreach(StreetSVGAnimator animator in openAnimators)
			{
				animator.SvgRender.enabled = true;
				animator.direction = open;
				animator.Play();
			}
			
			// The sound follows the direction: Open when opening, Close when closing.
			string soundName = "EnchantedCafe_Flower_" + (!open ? "Close" : "Open");
			LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
		}

		void OnAnimationFinish(StreetSVGAnimator animator)
		{
			animator.OnComplete.RemoveListener(OnAnimationFinish);
			
			if(AnimationCallback != null)
			{
				AnimationCallback();
				AnimationCallback = null;
			}
		}
	}
}
