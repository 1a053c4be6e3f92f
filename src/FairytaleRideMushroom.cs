/*
 * Sways each target transform back and forth around z forever with a DOTween yoyo loop. Each
 * target gets its own random direction, amplitude, period and start delay, and OnDestroy kills
 * every tween.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideMushroom : SaveableObjectStatic
    {
        [SerializeField]
        private Transform[] target;
        [SerializeField]
        private float treeRotation = 5f;

        /// <summary>
        /// Holds the endless tweens so OnDestroy can kill them.
        /// </summary>
        private List<Tween> activeTweeners = new List<Tween>();

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                PlayIdleAnimation();
            }
        }
        private void OnDestroy()
        {
            for (int i = 0; i < activeTweeners.Count; i++)
            {
                activeTweeners[i].Kill();
            }
        }

        private void PlayIdleAnimation()
        {
            for (int i = 0; i < target.Length; i++)
            {
                StartWaveTween(target[i], treeRotation);
            }
        }

        private void StartWaveTween(Transform model, float rotation)
        {
            int direction = Random.Range(0f, 1f) > 0.5f ? 1 : -1;
            // With treeRotation 5 the angle is 4 to 6 degrees, with a random sign. The model is
            // set to that angle, then swings to its negative and back, for example from 5 to -5,
            // with each leg taking 3–4 s.
            float angle = direction * rotation * Random.Range(0.8f, 1.2f);

            float time = Random.Range(3f, 4f);
            float delayTime = Random.Range(0f, 0.5f);

            model.eulerAngles = new Vector3(0, 0, angle);

            Tween tween = model.DORotate(new Vector3(0, 0, -angle), time).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetDelay(delayTime);

            activeTweeners.Add(tween);
        }
    }
}
