/*
 * Raises the monster held in this slot when the main camera is nearby and lowers it when the
 * camera is away. Once the scene reports it is initialized, a coroutine caches the camera
 * transform and then, every 0.5 s while the slot is taken, tweens itemParent to local y 3.5 or 0.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using System.Collections;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
public class MonsterHideArea : ActionAreaAttachSlot
    {
        [SerializeField]
        private Transform checkTransform = null;

        private Transform cameraTransform = null;

        public override void Initialize()
        {
            base.Initialize();
            
            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            StartCoroutine(Check());
        }

        private IEnumerator Check()
        {
            if (checkTransform == null)
            {
                // The check point falls back to the area's own transform.
                checkTransform = transform;
            }

            cameraTransform = LocalSceneManager.Instance.CameraController.MainCamera.transform;

            // The loop polls for the scene's life and moves the monster while the slot is occupied,
            // so a monster put in later rises and sinks too.
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                if (IsSlotTaken() == true)
                {
                    ToggMonsterPosition(CameraCloseBy());
                }
            }
        }

        private bool CameraCloseBy()
        {
            var pos = checkTransform.position;
            // Only horizontal distance counts; for example, a check point at x 4 and the camera at
            // x 13 gives 9 < 10, so the monster shows.
            return Mathf.Abs(pos.x - cameraTransform.position.x) < 10f;
        }

        private void ToggMonsterPosition(bool show)
        {
            var targetPos = show ? 3.5f : 0;

            // Each poll kills the running move and starts a new 1 s tween from the current height,
            // so two tweens never drive itemParent at once.
            itemParent.DOKill();
            itemParent.DOLocalMoveY(targetPos, 1);
        }
    }
}
