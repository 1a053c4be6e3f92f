/*
 * Controls one draggable carriage on a looping ride track and couples it to its neighbours. It
 * moves groups of coupled carriages by shifting a shared root instead of each carriage. Every
 * carriage sits under a FairytaleRideTrainRoot taken from a CachePool, and the drag handlers move
 * that root. The root's TouchItemList decides when a second touch splits the group onto a new
 * root. The track calls UpdateLogic each frame: once a carriage comes within MinDistance of
 * prevTrain it couples, their roots merge, and the carriage stays pinned one offset behind
 * prevTrain. On release, the recent drag speed becomes a slide of the root.
 */
using System.Collections.Generic;
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideTrain : SaveableObjectStatic, ICameraBlocker
    {
        [SerializeField]
        DPDrag2D            drag2D;
        [SerializeField]
        int                 slotId;
        [SerializeField]
        GameObject          chainObject;
        [SerializeField]
        FairytaleRideRailwaySign railwaySign;

        /// <summary>
        /// With MinDistance 5.8 this is (5.8, 0, 0), so a prevTrain at x = 10 puts the coupled
        /// carriage at x = 15.8.
        /// </summary>
        Vector3             offset = new Vector2(MinDistance, 0);        //列车间隔
        Vector3             tempPosition;                   
        Vector3             nextMovePosition;
        /// <summary>
        /// Root local position at the start of the current speed-sampling window; OnDragging resets
        /// it every 0.2 s and OnDragEnd measures the release velocity from it.
        /// </summary>
        Vector3             dragOriginalPosition;

        /// <summary>
        /// Coupling range: UpdateLogic couples only when the x gap to prevTrain is strictly below
        /// it, while GetNextTrain and StopNextTrainDrag follow next carriages at gaps up to and
        /// including it.
        /// </summary>
        const float         MinDistance = 5.8f;              //列车车距

        float               moveSpeed = 0;
        /// <summary>
        /// Start time of the speed-sampling window, paired with dragOriginalPosition.
        /// </summary>
        float               moveStartTime = 0;
        Vector3             moveDirection;
        Transform           leftPosition;
        Transform           rightPosition;
        /// <summary>
        /// Ring neighbours assigned by the track, so the first and last carriages are each other's
        /// neighbours.
        /// </summary>
        FairytaleRideTrain  nextTrain;
        FairytaleRideTrain  prevTrain;
        /// <summary>
        /// Set while this carriage is coupled behind prevTrain; cleared once the two end up under
        /// differently named parents.
        /// </summary>
        bool                isConnectNextTrain = false;
        bool                isConnectPrevTrain = false;

        /// <summary>
        /// Supplies new roots when a group splits and takes back a root emptied by coupling.
        /// </summary>
        CachePool           currentRootPool;
        /// <summary>
        /// Parent of every root this carriage creates, so new roots share the original root's
        /// space.
        /// </summary>
        Transform           originalParent;
        FairytaleRideTrainRoot currentParent;
        Vector3             lastPosition;
        /// <summary>
        /// -1 means no coupling sound is tracked.
        /// </summary>
        int                 soundId = -1;

        public int CurrentSlotId { get { return slotId; } }

        public override void Initialize()
        {
            base.Initialize();

            if (chainObject)
            {
                chainObject.SetActive(false);
            }
            

            // Drag handlers are attached only in play mode; OnDestroy detaches them.
            if (Application.isPlaying)
            {
                drag2D.OnDragEnd += OnDragEnd;
                drag2D.OnDragStart += OnDragStart;
                drag2D.OnDragging += OnDragging;
            }
        }

        public void SetLimitPosition(Transform leftPosition,Transform rightPosition)
        {
            this.leftPosition = leftPosition;
            this.rightPosition = rightPosition;
        }

        public void SetAdjacentTrain(FairytaleRideTrain nextTrain,FairytaleRideTrain prevTrain)
        {
            this.nextTrain = nextTrain;
            this.prevTrain = prevTrain;
        }

        /// <summary>
        /// 设置root父结点
        /// </summary>
        public void SetCacheRoot(CachePool cacheRootPool,Transform parent)
        {
            // Must run after SetLimitPosition, because the new root copies leftPosition and
            // rightPosition. The root is placed on the carriage before the carriage is reparented,
            // so the carriage keeps its world position.
            currentRootPool = cacheRootPool;
            originalParent = parent;
            currentParent = currentRootPool.PopPool<FairytaleRideTrainRoot>();
            currentParent.transform.parent = originalParent;
            currentParent.transform.position = transform.position;
            transform.parent = currentParent.transform;
            currentParent.SetLimitPosition(leftPosition, rightPosition);
            currentParent.InitData();
            currentParent.ChildrenItemList.Add(this);
        }

        public void SetDragCamera(Camera raycastCamera)
        {
            drag2D.Settings.raycastCamera = raycastCamera;
        }

        /// <summary>
        /// 获取往前所有触碰的车厢，并把它作为自己的孩子
        /// </summary>
        public void GetPrevTrain(List<FairytaleRideTrain> needMoveItem)
        {
            // Walks backward while each carriage is coupled to its prevTrain and that prevTrain is
            // not touched on the current root. Each carriage found is detached from the root's
            // children and collected, and a touched carriage ends the walk.
            if (prevTrain != null && isConnectNextTrain && !currentParent.TouchItemList.Contains(prevTrain))
            {
                currentParent.ChildrenItemList.Remove(prevTrain);
                needMoveItem.Add(prevTrain);
                prevTrain.GetPrevTrain(needMoveItem);
             
            }
        }
        /// <summary>
        /// 获取往后所有触碰的车厢，并把它作为自己的孩子
        /// </summary>
        public void GetNextTrain(List<FairytaleRideTrain> needMoveItem)
        {
            // Walks forward while the next carriage lies within MinDistance in x and is not
            // touched on this root. The recursion reads each carriage's own currentParent, which
            // during CreateNewParent is still the old root.
            bool isNextTrainClose = Mathf.Abs(transform.position.x - nextTrain.transform.position.x) <= MinDistance;
            if (nextTrain != null)
            {
                
                if (isNextTrainClose && !currentParent.TouchItemList.Contains(nextTrain))
                {
                    currentParent.ChildrenItemList.Remove(nextTrain);
                    needMoveItem.Add(nextTrain);
                    nextTrain.GetNextTrain(needMoveItem);

                }
            }
        }

        /// <summary>
        /// 设置往前所有车厢位置
        /// </summary>
        public void SetPrevTrainPosition(Vector3 offset)
        {
            // Shifts every coupled carriage ahead by the same world offset, one link per
            // recursion.
            if (prevTrain != null && isConnectNextTrain)
            {
                prevTrain.transform.position -= offset;
                prevTrain.SetPrevTrainPosition(offset);
                
            }
        }

        /// <summary>
        ///始终保持前面的车厢的位置使车箱之间始终保持间隔 
        /// </summary>
        public void KeepPrevTrainPosition()
        {
            // Leaves the carriage in place while the sign is closed and any carriage of this root
            // is within 10 units of it in x.
            if (CheckSignCloseAllState())
                return;
            if (prevTrain != null && isConnectNextTrain)
            {
                tempPosition = prevTrain.transform.position+offset;
                transform.position = tempPosition;
            }
        }

        /// <summary>
        /// 强制停止前面所有车厢的拖拽状态
        /// </summary>
        public void StopPrevTrainDrag()
        {
            // Stops this carriage's drag, then recurses along the coupled chain through prevTrain.
            drag2D.ForceStopDragging();
            if (prevTrain != null && isConnectNextTrain)
            {
                prevTrain.StopPrevTrainDrag();
            }
        }

        /// <summary>
        /// 强制停止后面所有车厢的拖拽状态
        /// </summary>
        public void StopNextTrainDrag()
        {
            drag2D.ForceStopDragging();
            // Also drops this carriage's touch from its root, then follows next carriages within
            // MinDistance in x.
            if (currentParent.TouchItemList.Contains(this))
                currentParent.TouchItemList.Remove(this);
            if (nextTrain == null)
                return;
            if (Mathf.Abs(transform.position.x - nextTrain.transform.position.x) <= MinDistance)
            {
                nextTrain.StopNextTrainDrag();
            }
        }

        /// <summary>
        /// Runs once per frame from the track in array order, so the prevTrain position a carriage
        /// pins to may already have been updated this frame.
        /// </summary>
        public void UpdateLogic()
        {
            if (!isConnectNextTrain)
            {
                
                // Coupling merges the roots, shows the chain and restarts the attach sound,
                // stopping any earlier one still tracked.
                isConnectNextTrain = prevTrain != null && Mathf.Abs(transform.position.x - prevTrain.transform.position.x) < MinDistance;
                if (isConnectNextTrain)
                {
                    ConnectNextTrain();
                    if (chainObject)
                    {
                        chainObject.SetActive(true);
                    }

                    if (soundId >= 0)
                    {
                        LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
                    }
                    soundId = LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Train_Attach", transform);
                }
            }
            else
            {
                // Parents are compared by GameObject name; once this carriage and prevTrain sit
                // under differently named parents, as after CreateNewParent, the coupling and
                // chain are dropped.
                if (prevTrain != null && prevTrain.transform.parent.name != transform.parent.name)
                {
                    isConnectNextTrain = false;
                    if (chainObject)
                    {
                        chainObject.SetActive(false);
                    }
                }
            }


            //滑行中靠近关闭的车站栅栏时停止滑行
            if (currentParent!=null&&currentParent.trainState == TrainStateEnum.Slip&&CheckSignCloseState(11f))
            {
                // This check uses an 11-unit radius, one more than the default 10 used on release
                // and while dragging.
                currentParent.SetSlipState(TrainStateEnum.Stop);
            }

            if (isConnectNextTrain)
            {
                // Runs every frame while coupled, so the carriage follows prevTrain at prevTrain.x
                // + 5.8 whatever its root does.
                tempPosition = prevTrain.transform.position + offset;
                transform.position = tempPosition;
            }
        }

        /// <summary>
        /// 当车厢不属于拖拽方的话需要转换拖拽方为自己的拖拽方
        /// </summary>
        public void SetParent(Transform parent,FairytaleRideTrain train)
        {
            // Adoption is skipped only when train is given and shares this carriage's slotId.
            // SetRealParent passes the coupling carriage, so that carriage is left for
            // ConnectNextTrain to adopt afterwards.
            if(train == null||train.slotId != slotId)
            {
                currentParent = parent.GetComponent<FairytaleRideTrainRoot>();
                currentParent.ChildrenItemList.Add(this);
            }   
        }

        private void OnDestroy()
        {
            drag2D.OnDragEnd -= OnDragEnd;
            drag2D.OnDragStart -= OnDragStart;
            drag2D.OnDragging -= OnDragging;
        }

        /// <summary>
        /// 车厢顶当前拖拽方结束拖拽
        /// </summary>
        private void OnDragEnd(DPDrag drag)
        {
            // While other carriages of this root are still held the group keeps its state; only
            // the last release decides the slide.
            currentParent.TouchItemList.Remove(this);
            if (currentParent.TouchItemList.Count > 0)
                return;

            // 计算出手指最离开那一刻的速度，以决定后面逻辑是否可以进行自动滑行 --> 只在有明显手指移动的情况下，才进行后续滑行操作
            var moveDiff = currentParent.transform.localPosition - dragOriginalPosition;
            // The release speed is measured over the last sampling window, and the divisor is at
            // least 0.1 s. A 2-unit shift in 0.05 s gives 2 / 0.1 = 20, while 0.5 units over 0.5 s
            // gives 1, which is clamped up to 3. A shift of 0.01 or less stops the group instead.
            if (moveDiff.magnitude > 0.01f)
            {
                moveDirection = moveDiff.normalized;
                // The slide stays horizontal.
                moveDirection.y = 0;
                moveDirection.z = 0;
                moveSpeed = moveDiff.magnitude / Mathf.Max(0.1f, Time.time - moveStartTime);
                moveSpeed = Mathf.Clamp(moveSpeed, 3f, 20f); // 滑行最小与最大速度
                // Seeds the root's first slide step one frame ahead of its current local position.
                nextMovePosition = currentParent.transform.localPosition + moveDirection * moveSpeed * Time.deltaTime;
                currentParent.SetSlipInfo(moveDirection, moveSpeed, nextMovePosition);
            }
            else
            {
                currentParent.SetSlipState(TrainStateEnum.Stop);
            }

            // Near a closed sign the slide is replaced by one pushing the root away from the sign
            // at speed 5. SetSlipInfo switches the state back to Slip even if the branch above
            // stopped it.
            if (CheckSignCloseState())
            {
                moveDiff = currentParent.transform.localPosition - railwaySign.transform.localPosition;
                moveDirection = moveDiff.normalized;
                moveDirection.y = 0;
                moveSpeed = 5f;
                nextMovePosition = currentParent.transform.localPosition + moveDirection * moveSpeed * Time.deltaTime;
                currentParent.SetSlipInfo(moveDirection, moveSpeed, nextMovePosition);
            }
        }

        /// <summary>
        /// 独立的车厢进行拖拽所执行的方法
        /// </summary>
        private void OnDragging(DPDrag drag)
        {
            // Horizontal distance the carriage was moved since the previous handler call.
            Vector3 moveOffset = transform.position - lastPosition;
            moveOffset.y = 0;
            moveOffset.z = 0;
            //拖拽一部分的时候需要分析和判断现有拖拽部分的左右 比如说把十个火车分成七个火车和三个火车 需要分析七个火车首节车厢位置和三个火车的相对位置来判断所在分割位置的左右位置
            if (currentParent.TouchItemList.Count>1)
            {
                // With a second touch on this root, the carriage splits off once it is at least
                // MinDistance from prevTrain. It takes the next carriages if the first toucher
                // lies to its left, otherwise the previous ones. Its own move is then undone, so a
                // multi-touch root does not move.
                if(prevTrain!=null&&currentParent.TouchItemList[0].slotId!=slotId)
                {
                    if(Mathf.Abs(transform.position.x-prevTrain.transform.position.x) >= MinDistance)
                        CreateNewParent(currentParent.TouchItemList[0].transform.position.x < transform.position.x);
                }
                transform.position -= moveOffset;
                lastPosition = transform.position;
                return;
            }

            // Restarts the sampling window every 0.2 s so the release speed reflects only recent
            // movement.
            if (Time.time - moveStartTime > 0.2f)
            {
                dragOriginalPosition = currentParent.transform.localPosition;
                moveStartTime = Time.time;
            }

            // Transfers the carriage's move to the root: moving the root also carries the child
            // carriage, so subtracting moveOffset leaves the carriage where the drag put it and
            // brings the rest of the group along.
            currentParent.transform.position += moveOffset;
            transform.position -= moveOffset;
            if (CheckSignCloseAllState())
            {
                // Taking the root move back also returns the carriage to its previous spot.
                currentParent.transform.position -= moveOffset;
                currentParent.SetWheelsSpeed(0);
            }
            else
            {
                // Wheel speed is the per-call offset times 60, so 0.1 units gives 6.
                currentParent.SetWheelsSpeed(moveOffset.magnitude*60);
            }
            lastPosition = transform.position;
        }


        private void OnDragStart(DPDrag drag)
        {
            moveStartTime = Time.time;
            lastPosition = transform.position;

            // Each drag start puts the root into Drag, which zeroes its wheels and ends any slide.
            currentParent.SetSlipState(TrainStateEnum.Drag);
            if (!currentParent.TouchItemList.Contains(this))
            {
                currentParent.TouchItemList.Add(this);
            }
            // A second touch on the same root splits the group at this carriage: if the first
            // toucher lies left of it, this carriage takes its next carriages, otherwise its
            // previous ones.
            if (currentParent.TouchItemList.Count>1)
            {
                bool isFindNextTrain = currentParent.TouchItemList[0].transform.position.x < transform.position.x;
                CreateNewParent(isFindNextTrain);
            }
            // Captured after a possible split so the sampling window refers to the new root.
            dragOriginalPosition = currentParent.transform.localPosition;
        }

        /// <summary>
        /// 车厢重新拖拽
        /// </summary>
        private void CreateNewParent(bool isFindNextTrain)
        {
            // Detaches this carriage from the old root's lists and collects the chain in the
            // chosen direction. It then moves the carriage and its collected chain onto a freshly
            // pooled root, placed at this carriage and held by this touch.
            currentParent.TouchItemList.Remove(this);
            currentParent.ChildrenItemList.Remove(this);
            List<FairytaleRideTrain> needMoveItem = new List<FairytaleRideTrain>();
            needMoveItem.Add(this);
            if (isFindNextTrain)
            {
                GetNextTrain(needMoveItem);
            }
            else
            {
                GetPrevTrain(needMoveItem);
            }
            
            currentParent = currentRootPool.PopPool<FairytaleRideTrainRoot>();
            currentParent.transform.parent = originalParent;
            currentParent.transform.position = transform.position;
            // Reset creates or clears the pooled root's lists.
            currentParent.Reset();
            currentParent.TouchItemList.Add(this);
            currentParent.SetSlipState(TrainStateEnum.Drag);
            foreach (var item in needMoveItem)
            {
                item.transform.parent = currentParent.transform;
                // Passing null makes SetParent always point the carriage at the new root and add
                // it to the children.
                item.SetParent(currentParent.transform,null);
            }
            
        }

        /// <summary>
        /// 检查车站障碍栅栏附近是否有拖动的车厢
        /// </summary>
        private bool CheckSignCloseState(float distance=10f)
        {
            // Uses full 3D distance to the sign, not just x.
            if (!railwaySign.IsSignOpen&&(railwaySign.transform.position-transform.position).magnitude< distance)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unlike CheckSignCloseState, this tests the x gap of every child of the root, so any
        /// carriage of the group near a closed sign counts.
        /// </summary>
        private bool CheckSignCloseAllState(float distance = 10f)
        {
            if (!railwaySign.IsSignOpen)
            {
                int childCount = currentParent.transform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    if (Mathf.Abs(railwaySign.transform.position.x - currentParent.transform.GetChild(i).position.x)< distance)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 和前面的车厢连接
        /// </summary>
        private void ConnectNextTrain()
        {
            // Snaps behind prevTrain first; if both already share a parent name nothing more is
            // needed.
            KeepPrevTrainPosition();
            if (transform.parent.gameObject.name == prevTrain.transform.parent.name)
                return;
            var oldRootObject = transform.parent.gameObject;
            // Moves every child of the old root under prevTrain's root. SetRealParent's slotId
            // test skips this carriage, so its currentParent still names the old root until
            // SetParent below, which is why StopSound silences the old root.
            currentParent.SetRealParent(prevTrain.transform.parent,this);

            FairytaleRideTrainRoot oldRoot = oldRootObject.GetComponent<FairytaleRideTrainRoot>();
            currentParent.StopSound();
            SetParent(prevTrain.transform.parent, null);
            // Carries over touches without duplicates, so fingers still on the old group keep
            // counting on the merged one.
            for (int i = 0; i < oldRoot.TouchItemList.Count; i++)
            {
                if (!currentParent.TouchItemList.Contains(oldRoot.TouchItemList[i]))
                {
                    currentParent.TouchItemList.Add(oldRoot.TouchItemList[i]);
                }
            }
            oldRoot.TouchItemList.Clear();
            // A sliding group that couples onto a root not being dragged passes on its direction
            // and speed, restarting from the merged root's current position.
            if (oldRoot.trainState == TrainStateEnum.Slip&& currentParent.trainState!=TrainStateEnum.Drag)
            {
                currentParent.SetSlipState(oldRoot.trainState);
                Vector3 originalPosition = currentParent.transform.localPosition;
                currentParent.SetSlipInfo(oldRoot.moveDirection, oldRoot.moveSpeed, originalPosition);
            }
            // The emptied root goes back to the pool.
            currentRootPool.PushPool(oldRootObject);
        }
    }
}
