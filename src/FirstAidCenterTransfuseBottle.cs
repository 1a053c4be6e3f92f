/*
 * Snaps a draggable transfusion bottle to the nearest of several fixed points when a drag ends,
 * and saves which point it sits at. A drop tweens it there and plays a sound on arrival; loading
 * places it at once, without sound.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterTransfuseBottle : SaveableObjectStatic
    {
        [SerializeField]
        private List<Transform> pointList;
        [SerializeField]
        private DPCommon.DPDrag2D drag;

        /// <summary>
        /// Index into pointList; it is written to and read from TransfuseBottleData.
        /// </summary>
        private int positionIndex = 0;
        private Tweener moveTween;

        private void OnDestroy()
        {
            if(moveTween != null)
            {
                moveTween.Kill();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                drag.OnDragStart -= OnDragStart;
                drag.OnDragStart += OnDragStart;
                drag.OnDragEnd -= OnDragEnd;
                drag.OnDragEnd += OnDragEnd;
            }
        }

        private void OnDragStart(DPCommon.DPDrag drag)
        {
            if (moveTween != null)
            {
                // Stops a snap still running so it does not pull against the new drag.
                moveTween.Kill();
            }
        }

        private void OnDragEnd(DPCommon.DPDrag drag)
        {
            float distance = float.MaxValue;
            for (int i = 0; i < pointList.Count; i++)
            {
                float newDistance = Vector2.Distance(pointList[i].position, drag.transform.position);
                // Uses <= so that on equal distances the later point wins.
                if (newDistance <= distance)
                {
                    positionIndex = i;
                    distance = newDistance;
                }
            }
            UpdatePosition(false);
        }

        private void UpdatePosition(bool immediately)
        {
            if (immediately == true)
            {
                this.drag.transform.position = pointList[positionIndex].position;
            }
            else
            {
                // Duration comes from ItemTweener.GetMoveTime for the current and target
                // positions.
                float time = ItemTweener.GetMoveTime(drag.transform.position, pointList[positionIndex].position);
                moveTween = drag.transform.DOMove(pointList[positionIndex].position, time).OnComplete(PlaySound);
            }
        }

        public override SaveData GetSaveData()
        {
            TransfuseBottleData data = new TransfuseBottleData(base.GetSaveData());
            data.positionIndex = positionIndex;
            return data;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            var bottleData = data as TransfuseBottleData;
            positionIndex = bottleData.positionIndex;
            // Placed immediately, so loading starts no tween and plays no sound.
            UpdatePosition(true);
        }

        private void PlaySound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("DropItem", this.transform);
        }
    }
}
