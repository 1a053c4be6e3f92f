/*
 * Hatches eggs placed in its egg area. On placement it picks a hatch duration from how many eggs
 * it has hatched, stamps the time and starts the sound and effect. Update then advances the egg's
 * progress by real elapsed time each frame. At full progress it plays the shake animation and,
 * after the clip length, turns the egg into a pet, counts it and notifies the guide. Removing the
 * egg cancels this, and the egg count and time stamp go into save data.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsHatchNest : SaveableObjectStatic, IEggGuideInteract
    {
        private System.Action<IEggGuideInteract> InteractDelegate;

        [Header("Hatch settings")]
        [SerializeField]
        private float minHatchTime;
        [SerializeField]
        private float maxHatchTime;
        [SerializeField]
        private Animation eggShakeAnimation;
        [Tooltip("Egg amount to reach the max hatch time.")]
        [SerializeField]
        private int maxTimeEggCount;
        [SerializeField]
        private AnimationCurve curve;
        [SerializeField]
        private EffectController hatchEffect;
        [SerializeField]
        private EffectController changeEffect;

        [Header("Egg guide helper")]
        [SerializeField]
        private Transform guideReference;
        [SerializeField]
        private PetsCafeGlow glow;
        [SerializeField]
        private ActionAreaAttach eggArea;

        /// <summary>
        /// Eggs hatched so far; a higher count gives later eggs longer hatch durations.
        /// </summary>
        private int currentEggCount;
        private float currentDuration;
        private HatchableEgg egg;
        /// <summary>
        /// Handle of the hatching sound, null when none is playing, so only one is started at a
        /// time.
        /// </summary>
        private int? soundID;
        /// <summary>
        /// Real-time moment up to which hatch progress has already been counted.
        /// </summary>
        private float timeStamp;

        Vector3 IEggGuideInteract.GetPosition()
        {
            return guideReference.position;
        }

        void IEggGuideInteract.ListenToInteract(System.Action<IEggGuideInteract> callback)
        {
            InteractDelegate = callback;
        }

        void IEggGuideInteract.ToggleHint(bool on)
        {
            glow.ToggleGlow(on);
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            NestSaveData nestSaveData = data as NestSaveData;
            currentEggCount = nestSaveData.EggCount;
            // The egg count is restored on every apply; the time stamp only during town loading,
            // when placement leaves it untouched.
            if (TownLoader.IsLoading())
            {
                timeStamp = nestSaveData.TimeStamp;
            }
        }

        public override SaveData GetSaveData()
        {
            NestSaveData nestSaveData = new NestSaveData(base.GetSaveData());
            nestSaveData.EggCount = currentEggCount;
            nestSaveData.TimeStamp = timeStamp;
            return nestSaveData;
        }

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);
            HatchableEgg newEgg;
            if (IsEgg(area, item, out newEgg))
            {
                egg = newEgg;
                // The duration is fixed at placement from the current count.
                currentDuration = GetHatchDuration();

                // fetch data only when player does input
                if (!TownLoader.IsLoading())
                {
                    timeStamp = Time.realtimeSinceStartup;
                }

                // A sound that is already running is kept rather than starting another.
                if (!soundID.HasValue)
                {
                    soundID = LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Egg_Hatching", transform);
                }

                ToggleHatchEffect(true);
            }
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            glow.ToggleEnableGlow(false);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            // Only the egg being hatched resets the hatch state, but the sound stops and the glow
            // returns for any detached item.
            if (item == egg)
            {
                egg = null;
                CancelInvoke("ChangeToPet");
                ResetEggShakeAnimation();
                ToggleHatchEffect(false);
            }

            if (soundID.HasValue)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID.Value);
                soundID = null;
            }

            glow.ToggleEnableGlow(true);
        }

        private void Update()
        {
            if (egg != null)
            {
                if (egg.HatchProgress < 1)
                {
                    // Example: with currentDuration 20 and 0.5 seconds since timeStamp, progress
                    // rises by 0.025; moving timeStamp forward keeps each second from being
                    // counted twice.
                    float timeDelta = Time.realtimeSinceStartup - timeStamp;
                    egg.SetHatchProgress(egg.HatchProgress + timeDelta / currentDuration);
                    timeStamp = Time.realtimeSinceStartup;
                }
                else if (!IsInvoking("ChangeToPet"))
                {
                    // The shake's clip length sets how long the egg waits before turning into a
                    // pet.
                    eggShakeAnimation.Play();
                    // Queues ChangeToPet once.
                    Invoke("ChangeToPet", eggShakeAnimation.clip.length);
                }
            }
        }

        private bool IsEgg(ActionAreaAttach area, ItemDraggable item, out HatchableEgg egg)
        {
            egg = item as HatchableEgg;
            return egg != null && area == eggArea;
        }

        private float GetHatchDuration()
        {
            // Example: minHatchTime 30, maxHatchTime 120, maxTimeEggCount 4 and 2 eggs hatched
            // give a ratio of 0.5; with a linear curve the result is 30 + 0.5 × 90 = 75 seconds.
            // Lerp clamps the curve value to 0..1.
            return Mathf.Lerp(minHatchTime, maxHatchTime, curve.Evaluate((float)currentEggCount / maxTimeEggCount));
        }

        private void ToggleHatchEffect(bool on)
        {
            if (on)
            {
                hatchEffect.gameObject.SetActive(true);
                hatchEffect.Play();
            }
            else
            {
                hatchEffect.Stop();
                hatchEffect.gameObject.SetActive(false);
            }
        }

        private void ResetEggShakeAnimation()
        {
            // Rewind and Sample return the shake to its first frame before it stops, so the egg
            // does not stay in a shaken pose.
            eggShakeAnimation.Rewind();
            eggShakeAnimation.Sample();
            eggShakeAnimation.Stop();
        }

        private void ChangeToPet()
        {
            changeEffect.Play();
            egg.ChangeToPet();
            // The count rises after conversion, so the next egg's duration is read further along
            // the curve; clearing egg last stops Update from touching the converted item.
            currentEggCount++;
            InteractDelegate(this);
            egg = null;
        }
    }
}
