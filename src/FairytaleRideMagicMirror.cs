/*
 * Runs a magic mirror that shows a randomly chosen face animation when it is tapped, or when the
 * throne calls ShowFace for a seated pet. It also hands out crowns to pets hovering near it. A tap
 * turns on the effect, plays one random face and hides the rest, and disables the tap collider
 * until that face finishes. HideFace makes all faces disappear early. Crowns are taken from a pool
 * area and attached above a hovering pet whose hat area is empty.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideMagicMirror : SaveableObjectStatic
    {
        [SerializeField]
        private ActionAreaAttachHover petHover;
        [SerializeField]
        private ActionAreaAttach crownPool;
        [SerializeField]
        private FairytaleRideAnimationHelper[] randomAnimation;
        [SerializeField]
        private DPTapChecker tapChecker;
        [SerializeField]
        private GameObject effect;

        /// <summary>
        /// Seconds since the last crown was handed out. It grows every frame and gates crown
        /// handouts.
        /// </summary>
        private float addTime;
        private BoxCollider2D tapCollider2D;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                petHover.OnItemIsHovering += OnItemIsHovering;
                tapChecker.OnTap += OnTap;

                tapCollider2D = GetComponent<BoxCollider2D>();
            }
        }

        private void Update()
        {
            addTime += Time.deltaTime;
        }

        private void OnDestroy()
        {
            petHover.OnItemIsHovering -= OnItemIsHovering;
            tapChecker.OnTap -= OnTap;
        }

        public void ShowFace()
        {
            OnTap(null);
        }

        public void HideFace()
        {
            // The collider is disabled only while a face animation runs, so an enabled collider
            // means there is nothing to hide.
            if (tapCollider2D.enabled)
            {
                return;
            }

            for (int i = 0; i < randomAnimation.Length; ++i)
            {
                randomAnimation[i].Disappear();
            }

            tapCollider2D.enabled = true;
            effect.SetActive(false);
        }

        private void OnTap(TapInfo info)
        {
            effect.SetActive(true);

            if (randomAnimation != null)
            {
                // Integer Random.Range excludes the upper bound, so with three faces the index is
                // 0, 1 or 2.
                int index = Random.Range(0, randomAnimation.Length);

                // Blocks further taps until the chosen face completes. The completion callback
                // restores the collider and turns the effect off.
                tapCollider2D.enabled = false;
                randomAnimation[index].PlayAnimation(() =>
                {
                    tapCollider2D.enabled = true;
                    effect.SetActive(false);
                });

                for (int i = 0; i < randomAnimation.Length; ++i)
                {
                    if (i != index)
                    {
                        randomAnimation[i].HideAnimation();
                    }
                }
            }
        }

        private void OnItemIsHovering(ActionAreaAttach area, ItemDraggable item)
        {
            // A crown is handed out at most once per half second, because the timer resets to zero
            // after each handout.
            if (addTime < 0.5f)
            {
                return;
            }

            if (item.IsWrapped())
            {
                return;
            }

            ItemPet pet = item as ItemPet;
            if (pet != null
                && pet.HatArea.PossessedObjects.Count == 0
                && crownPool.PossessedObjects.Count > 0)
            {
                addTime = 0;

                ItemDraggable crown = crownPool.PossessedObjects[0] as ItemDraggable;
                crownPool.InterruptAction(crown);

                crown.TryToAttach(null, pet.transform.position + Vector3.up * 5);
            }
        }
    }
}
