/*
 * Runs an egg tree that offers one egg at a time and regrows after a cooldown. After the scene
 * initializes, Reload tweens the held eggs into place. When the first egg arrives, it is
 * activated, made to follow the hint animation and highlighted. Dragging it starts the hourglass
 * countdown, which calls Reload again when it ends, and notifies the guide listener. The cooldown
 * lengthens as more eggs are given out.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsHatchEggTree : SaveableObjectStatic, IEggGuideInteract
    {
        /// <summary>
        /// Set by the guide through ListenToInteract and called when an egg is taken.
        /// </summary>
        private System.Action<IEggGuideInteract> InteractDelegate;

        [Header("Egg")]
        [SerializeField]
        private PetsHatchTreeArea eggArea;
        [SerializeField]
        private Animation hintAnimation;
        [SerializeField]
        private Transform hintReference;

        [Header("Cooldown time settings")]
        [SerializeField]
        private float minCooldown;
        [SerializeField]
        private float maxCooldown;
        [Tooltip("Egg amount to reach the max cooldown time.")]
        [SerializeField]
        private int maxTimeEggCount;
        [SerializeField]
        private AnimationCurve curve;

        [Header("Egg guide helper")]
        [SerializeField]
        private Transform guideReference;
        [SerializeField]
        private PetsCafeGlow glow;

        private PetsTreeHourglass hourglass;
        /// <summary>
        /// Counts each egg offered in EnableFirstEgg and feeds the cooldown curve.
        /// </summary>
        private int currentEggCount;
        /// <summary>
        /// Egg currently pinned to hintReference; null stops Update from moving it.
        /// </summary>
        private Transform egg;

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

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // The hourglass is looked up among the children and is needed by StartCountdown.
                hourglass = GetComponentInChildren<PetsTreeHourglass>();
                glow.ToggleEnableGlow(false);
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
                LocalSceneManager.Instance.OnScenePreparingSave += OnScenePreparingSave;
            }
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            Reload();
        }

        /// <summary>
        /// Runs once because the handler removes itself; it stops the hint and releases the egg.
        /// </summary>
        private void OnScenePreparingSave()
        {
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePreparingSave;
            ResetEggHint();
        }

        private void Reload()
        {
            // The sound plays as Reload starts, while EnableFirstEgg waits until the first egg's
            // tween ends.
            eggArea.ReloadEggs(EnableFirstEgg, true);
            LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Tree_Egg", transform);
        }

        private void EnableFirstEgg()
        {
            Transform egg = eggArea.SetupFirstEgg(OnEggTaken);
            currentEggCount++;
            PlayEggHintAnimation(egg);
            glow.ToggleEnableGlow(true);
            glow.ToggleGlow(true);

            // The pop sound is skipped while the town is loading.
            if (!TownLoader.IsLoading())
            {
                LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Tree_Egg_Pop", transform);
            }
        }

        private void OnEggTaken()
        {
            StartCountdown();
            ResetEggHint();
            InteractDelegate(this);
            glow.ToggleEnableGlow(false);
        }

        private void StartCountdown()
        {
            hourglass.StartAnimation(GetCurrentCoolDown(), Reload);
        }

        private float GetCurrentCoolDown()
        {
            // Example: minCooldown 10, maxCooldown 60, maxTimeEggCount 5 and 2 eggs offered give a
            // ratio of 0.4; with a linear curve the result is 10 + 0.4 × 50 = 30 seconds. The
            // curve output is clamped to 0..1.
            return Mathf.Lerp(minCooldown, maxCooldown, Mathf.Clamp01(curve.Evaluate((float)currentEggCount / maxTimeEggCount)));
        }

        private void PlayEggHintAnimation(Transform egg)
        {
            this.egg = egg;
            hintAnimation.Play();
        }

        private void Update()
        {
            // While the hint animation plays, the egg copies hintReference's world position and
            // its local rotation and scale every frame.
            if (hintAnimation.isPlaying && egg != null)
            {
                egg.position = hintReference.position;
                egg.localEulerAngles = hintReference.localEulerAngles;
                egg.localScale = hintReference.localScale;
            }
        }

        private void ResetEggHint()
        {
            egg = null;
            hintAnimation.Stop();
        }

        private void PlayEggPopSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("EnchantedCafe_Egg_Wobble", transform);
        }
    }
}
