/*
 * Moves a guide particle between interactable objects in a fixed order. Once the scene is
 * initialized it heads for the first object, and each time the currently hinted object reports an
 * interaction it moves on to the next. After the entry at index 3 is done, the guide stops for
 * good. The particle plays while it travels and stops when the move ends.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsEggGiudeHelper : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private GameObject[] interactObjects;
        [SerializeField]
        private float moveSpeed = 1;
        [SerializeField]
        private EffectController effect;
        [SerializeField]
        private Transform effectParent;
        
        /// <summary>
        /// Order follows interactObjects, and OnInteract uses list positions as hint indices.
        /// </summary>
        private List<IEggGuideInteract> interactList = new List<IEggGuideInteract>();
        private Tweener currentTweener;
        /// <summary>
        /// Once false, ShowHintAt never moves or plays the particle again.
        /// </summary>
        private bool showGuideParticle = true;
        private int currentHintIndex;

        public void Initialize()
        {
            if (Application.isPlaying)
            {
                for (int i = 0; i < interactObjects.Length; i++)
                {
                    // Each object must carry a component implementing IEggGuideInteract.
                    IEggGuideInteract interact = interactObjects[i].GetComponent<IEggGuideInteract>();
                    interact.ListenToInteract(OnInteract);
                    interactList.Add(interact);
                }

                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            ShowHintAt(0);
        }

        private void OnInteract(IEggGuideInteract interact)
        {
            int index = interactList.IndexOf(interact);
            // Interactions from objects other than the current target are ignored; an object not
            // in the list gives -1, which never matches.
            if (index == currentHintIndex)
            {
                index++;
                // Example: finishing index 3 gives 4, which ends the guide instead of moving on.
                if (index < 4)
                {
                    ShowHintAt(index);
                }
                else
                {
                    showGuideParticle = false;
                    StopEffect();
                }
            }
        }

        private void ShowHintAt(int index)
        {
            if (showGuideParticle)
            {
                currentHintIndex = index;
                Move(effectParent, interactList[index].GetPosition(), StopEffect);
                StartEffect();
            }
        }

        private void Move(Transform target, Vector3 destination, System.Action callback)
        {
            // Example: a distance of 3 at moveSpeed 1 gives 3 seconds, clamped to 2; a distance of
            // 0.05 gives 0.05, raised to 0.1.
            float duration = Vector3.Distance(destination, target.position) / moveSpeed;
            duration = Mathf.Clamp(duration, 0.1f, 2f);

            // A move still under way is dropped, so its end does not stop the effect mid-move.
            if (currentTweener != null)
            {
                currentTweener.Kill();
            }
            currentTweener = target.DOMove(destination, duration).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                callback();
            });
        }

        private void StartEffect()
        {
            effect.Play();
        }

        private void StopEffect()
        {
            effect.Stop();
        }
    }
}
