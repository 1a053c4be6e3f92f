/*
 * Wires the track's carriages into a ring once the scene is initialized and drives their per-frame
 * logic. Each carriage gets the track's bounds, its ring neighbours, its own pooled root under the
 * track and the main camera for dragging. Update then calls UpdateLogic on every carriage in array
 * order.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// 总轨道，掌控所有车厢行为，还有控制零散的列车运动
    /// </summary>
    public class FairytaleRideTrainTrack : SaveableObjectStatic
    {
        [SerializeField]
        Transform               leftPoint;
        [SerializeField]
        Transform               rightPoint;
        [SerializeField]
        FairytaleRideTrain[]    littleTains;
        [SerializeField]
        CachePool               rootCachePool;

        public FairytaleRideTrain[] LittleTains { get { return littleTains; } }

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
            // Unsubscribes first so the wiring runs only once.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            for (int i = 0; i < littleTains.Length; i++)
            {
                // Indices wrap: with four carriages, carriage 0 gets prev 3 and next 1, and
                // carriage 3 gets next 0.
                int prevIndex = i - 1 >= 0 ? i - 1 : littleTains.Length - 1;
                int nextIndex = i + 1 < littleTains.Length ? i + 1 : 0;
                // Must precede SetCacheRoot, which hands these bounds to the new root.
                littleTains[i].SetLimitPosition(leftPoint, rightPoint);
                littleTains[i].SetAdjacentTrain(littleTains[nextIndex], littleTains[prevIndex]);
                littleTains[i].SetCacheRoot(rootCachePool,transform);
                littleTains[i].SetDragCamera(LocalSceneManager.Instance.CameraController.MainCamera);
            }
        }

        private void Update()
        {
            for (int i = 0; i < littleTains.Length; i++)
            {
                littleTains[i].UpdateLogic();
            }
        }
    }
}
