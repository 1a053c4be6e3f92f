/*
 * A loader animation asset that picks a random pet on each call. It uses that pet's head graphic
 * as the main animation, one of its faces chosen at random as the secondary, and the serialized
 * rotate clip.
 */
using System;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRATEREX.Town.Pets
{
    [CreateAssetMenu(fileName = "TownLoaderAnimation", menuName = "Town/Pets/PetsLoaderAnimation")]
    public class PetsLoaderAnimation : TownLoaderAnimation
    {
        [SerializeField]
        private PetSVGs[] petsToShow = null;

        [SerializeField]
        private AnimationClip rotateClip = null;

        protected override LoaderAnimationData GetRandomAnimation()
        {
            var returnData = new LoaderAnimationData();
            
            PetSVGs petSVGs = GetPetSVGs();
            returnData.MainAnimation = new SVGImporter.SVGAsset[] { petSVGs.GetBodyPart(ItemPetBodyPart.Head) };

            // Enum.GetValues returns an array of the enum type, so the cast holds, and every face
            // value can be drawn.
            var faces = Enum.GetValues(typeof(ItemPetFaceType)) as ItemPetFaceType[];
            returnData.SecondryAnimation = new SVGImporter.SVGAsset[] { petSVGs.GetFace(faces[Random.Range(0, faces.Length)]) };
            returnData.Clip = rotateClip;

            return returnData;
        }
        
        private PetSVGs GetPetSVGs() 
        {
            // The integer Random.Range excludes its upper bound, so the index stays within the
            // array.
            return petsToShow[Random.Range(0, petsToShow.Length)];
        }
    }
}
