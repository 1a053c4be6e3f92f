/*
 * Switches an animal from its normal face to its happy face and plays the happy animation when one
 * is assigned.
 */
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
    public class PetsStartSceneAnimal : MonoBehaviour
	{
		[SerializeField]
		private SVGRenderer normalFace;
		[SerializeField]
		private SVGRenderer happyFace;
		[SerializeField]
		private Animation happyAnimation;
		
        public void ShowHappyFace()
        {
            this.normalFace.enabled = false;
            this.happyFace.enabled = true;
            if(this.happyAnimation != null)
            {
                this.happyAnimation.Play();
            }
        }
	}
}
