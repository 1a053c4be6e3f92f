/*
 * Fills a drinkable item held in this slot with fillColor while showing a flow particle and
 * playing a sound. Initialize subscribes to the scene-initialized event. Its handler fills any cup
 * already in the slot straight away, calling Fill with false rather than true, and then sets
 * isInit. After that, placing an item plays the particle, schedules FillItem for 0.5 s later and
 * PlaySound for 0.1 s later. Interrupting stops the particle, cancels both pending calls and stops
 * the sound through the handle kept in soundID.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3SodaMachineArea : ActionAreaAttachSlot
    {
        [SerializeField]
        private EffectController flowOutParticle = null;

        [SerializeField]
        private Color fillColor;

        private int? soundID = null;
        private bool isInit = false;

        private IEnumerator currentInvoke;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing before adding keeps repeated Initialize calls from leaving more than
                // one subscription.
                LocalSceneManager.Instance.OnSceneInitialized -= OnInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnInitialized;
            }
        }

        private void OnInitialized() 
        {
            // The handler unsubscribes itself so the restore fill runs only once.
            LocalSceneManager.Instance.OnSceneInitialized -= OnInitialized;
            if (PossessedObjects.Count > 0)
            {
                (PossessedObjects[0] as ItemDrinkable).Fill(fillColor, false);
            }
            isInit = true;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // Particles, timed filling and sound begin only after scene setup, so restored cups are
            // not refilled by the load itself and get neither particles nor sound.
            if (isInit) 
            {
                flowOutParticle.Play(fillColor);
                // The handle is kept so an interruption within 0.5 s cancels the fill, and a cup
                // pulled away early stays unfilled.
                currentInvoke = InvokeHelper.Invoke(FillItem, 0.5f);
                // Invoke looks the method up by name, so this string and the one in CancelInvoke
                // must match PlaySound.
                Invoke("PlaySound", 0.1f);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            flowOutParticle.Stop();

            if (currentInvoke != null)
            {
                InvokeHelper.CancelInvoke(currentInvoke);
            }

            CancelInvoke("PlaySound");
            StopSound();
        }

        private void FillItem()
        {
            if (PossessedObjects.Count > 0)
            {
                (PossessedObjects[0] as ItemDrinkable).Fill(fillColor, true);
            }
        }

        private void PlaySound()
        {
            // A repeat call does not start a second sound whose handle would replace the first
            // one.
            if (soundID == null)
            {
                soundID = LocalSceneManager.Instance.SoundPlayer.Play("Item_SodaMachine", transform);
            }
        }

        private void StopSound()
        {
            if (soundID != null)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID.Value);
                // Clearing the handle lets the next PlaySound start a new sound.
                soundID = null;
            }
        }
    }

}
