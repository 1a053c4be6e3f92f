/*
 * Plays the mushroom animation and a spring sound whenever a child bounce slot reports a bounce or
 * the tap checker on this same object is tapped. Either hook is skipped if its component is
 * absent.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetsCafeMashroom : MonoBehaviour
	{
		[SerializeField]
		private Animation animation;
		
		void Start()
		{
			TownBounceSlot slot = GetComponentInChildren<TownBounceSlot>();
			if(slot != null)
			{
				slot.OnBounce += OnBounce;
			}
			
			DPTapChecker tapChecker = GetComponent<DPTapChecker>();
			if(tapChecker != null)
			{
				tapChecker.OnTap += OnTap;
			}
		}

		void OnTap(TapInfo info)
		{
			PlayAnimation();
		}
	
		void OnBounce()
		{
			PlayAnimation();
		}
		
		void PlayAnimation()
		{
			animation.Play();
			LocalSceneManager.Instance.SoundPlayer.Play("General_SpringRider", transform);
		}
	}
}
