/*
 * Plays the leaf animation, the particle effect and the bush sound when the child tap checker is
 * tapped, and ignores taps while the animation is still playing.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetsCafeLeaves : MonoBehaviour
	{
		[SerializeField]
		private Animation leavesAnimation;
		[SerializeField]
		private EffectController leavesPartilce;		
		
		void Start()
		{
			GetComponentInChildren<DPTapChecker>().OnTap += OnTap;
		}

		void OnTap(TapInfo info)
		{
			if (!leavesAnimation.isPlaying)
			{
				leavesAnimation.Play();
				leavesPartilce.Play(0f);
				LocalSceneManager.Instance.SoundPlayer.Play ("AmusementPark_Bush", transform);
			}
		}
	}
}
