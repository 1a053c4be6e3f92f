/*
 * Reacts to an item being seated on the throne slot. A pet makes the magic mirror show a face, an
 * animal makes every guard move, and any item starts a rejoicing sound and a sunray effect.
 * Interrupting the seat reverses each of these and stops the sound by the id saved when it
 * started.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideThroneSeatArea : ActionAreaAttachSlot
    {
        [SerializeField]
        FairytaleRideMagicMirror magicMirror;
        [SerializeField]
        EffectController sunrayEffect;
        [SerializeField]
        FairytaleRideGuard[] guardsAnimation;

        private int soundId = -1;

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            if (itemDraggable is ItemPet)
            {
                magicMirror.ShowFace();
            }
            else if (itemDraggable is Animal)
            {
                for (int i = 0; i < guardsAnimation.Length; ++i)
                {
                    guardsAnimation[i].GuardMove();
                }
            }

            soundId = LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Throne_GloriousRejoice", transform);
            sunrayEffect.Play(0f);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            if (itemDraggable is ItemPet)
            {
                magicMirror.HideFace();
            }
            else if (itemDraggable is Animal)
            {
                for (int i = 0; i < guardsAnimation.Length; ++i)
                {
                    guardsAnimation[i].GuardBack();
                }
            }

            sunrayEffect.Stop();

            // soundId stays -1 until the first seating, so an interruption before any sound has
            // started stops nothing.
            if (soundId >= 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
            }
        }
    }
}
