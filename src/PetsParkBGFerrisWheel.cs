/*
 * Spins a background Ferris wheel at a steady 10 degrees per second and sets each cabin's world
 * rotation back to zero every frame, so the cabins hang upright while the wheel turns.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsParkBGFerrisWheel : MonoBehaviour
    {
        [SerializeField] private Transform rotateTransform;
        [SerializeField] private Transform[] cabins;

        private void Update()
        {
           rotateTransform.Rotate(0,0, 10 * Time.deltaTime);
            for (int i = 0; i < cabins.Length; i++){
                cabins[i].eulerAngles = Vector3.zero;
            }
        }
    }
}
