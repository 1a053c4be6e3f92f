/*
 * Moves a group of coupled carriages as one object and runs their slide after release.
 * FairytaleRideTrain fills TouchItemList with held carriages and ChildrenItemList with the group's
 * members. In the Slip state, Update applies the position computed the frame before and
 * decelerates. It moves the group to the opposite bound when its middle carriage passes a limit,
 * and stops it only away from both bounds. SetWheelsSpeed spins every child wheel and drives a
 * rail sound whose pitch follows the speed.
 */
using System.Collections.Generic;
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// 一般情况下root是fairytaleRideTrain的父物体，
    /// 但是列车有多个拖拽方，如果某一个拖拽方再拖拽的话会重置root，root之间可能会存在连接和断开，
    /// 一般连接用在切割的情况，断开用在重新拖拽的情况，因为不支持单节车厢，所以只有最后一个节点和第一个节点可能要断开连接
    /// </summary>
    public class FairytaleRideTrainRoot : MonoBehaviour
    {
        public TrainStateEnum       trainState { get; private set; }
        public List<FairytaleRideTrain> TouchItemList { get; private set; }

        public List<FairytaleRideTrain> ChildrenItemList { get; private set; }

        /// <summary>
        /// Local position the root takes on the next Update while sliding.
        /// </summary>
        public Vector3  nextMovePosition { get; private set; }
        public float    moveSpeed { get; private set; } = 0;
        public Vector3  moveDirection { get; private set; }

        Transform       leftPosition;
        Transform       rightPosition;


        int soundId = -1;


        public void InitData()
        {
            TouchItemList = new List<FairytaleRideTrain>();
            ChildrenItemList = new List<FairytaleRideTrain>();
        }

        public void Reset()
        {
            // A root fresh from the pool has no lists yet, so they are created; a reused one is
            // cleared.
            if(TouchItemList==null)
            {
                InitData();
            }
            else
            {
                TouchItemList.Clear();
                ChildrenItemList.Clear();
            }
        }

        public void StopSound()
        {
            // Stops the sound and restores pitch 1 but keeps soundId, so SetWheelsSpeed later
            // finds a stopped sound and drops the id.
            if (soundId >= 0)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
                LocalSceneManager.Instance.SoundPlayer.SetPitch(soundId, 1);
            }
        }

        public void SetLimitPosition(Transform leftPosition,Transform rightPosition)
        {
            this.leftPosition = leftPosition;
            this.rightPosition = rightPosition;
        }

        public void SetSlipInfo(Vector3 direction,float speed,Vector3 nextMovePosition)
        {
            moveDirection = direction;
            moveSpeed = speed;
            this.nextMovePosition = nextMovePosition;
            // Any call switches the root into Slip, so Update starts sliding on the next frame.
            trainState = TrainStateEnum.Slip;
        }

        public void SetMoveSpeed(float speed)
        {
            moveSpeed = speed;
        }

        public void SetSlipState(TrainStateEnum slipState)
        {
            trainState = slipState;
            // Leaving Slip zeroes the wheels and stops the rail sound.
            if (slipState != TrainStateEnum.Slip)
                SetWheelsSpeed(0);
        }

        /// <summary>
        /// 把所有子车厢转移到新的父结点下
        /// </summary>
        public void SetRealParent(Transform parent,FairytaleRideTrain connectTrain)
        {
            // Nothing happens when this root and the target share a name. Each reparent removes
            // child 0 from this transform, so the loop ends once all children have moved.
            if (name.Equals(parent.name))
            {
                return;
            }
            while(transform.childCount>0)
            {
                FairytaleRideTrain train = transform.GetChild(0).GetComponent<FairytaleRideTrain>();
                ChildrenItemList.Remove(train);
                transform.GetChild(0).parent = parent;
                train.SetParent(parent, connectTrain);
            }
            ChildrenItemList.Clear();
        }

        private void Update()
        {
            if (trainState == TrainStateEnum.Slip)
            {
                // The step was computed last frame, so the movement runs one frame behind
                // SetNextMovePosition.
                transform.localPosition = nextMovePosition;
                int count = ChildrenItemList.Count;
                if (count == 0)
                {
                    return;
                }
                // The middle carriage, at index floor(count / 2) (2 for five carriages), decides
                // bound crossings. Passing the left bound while still heading left restarts the
                // next step from the right bound's local position, and passing the right bound
                // does the reverse.
                Transform middleItem = ChildrenItemList[Mathf.FloorToInt(count * 0.5f)].transform;
                if (middleItem.position.x < leftPosition.position.x && Vector3.Dot((middleItem.position - leftPosition.position).normalized, moveDirection) > 0)
                {
                    SetNextMovePosition(rightPosition.localPosition);
                }
                else if (middleItem.position.x > rightPosition.position.x && Vector3.Dot((middleItem.position - rightPosition.position).normalized, moveDirection) > 0)
                {
                    SetNextMovePosition(leftPosition.localPosition);
                }
                else
                {
                    SetNextMovePosition(transform.localPosition);
                }
            }
        }

        private void SetNextMovePosition(Vector3 currentPosition)
        {
            // Speed drops by 10 per second, so a slide at 20 lasts about 2 s. On reaching zero, a
            // middle carriage within 30 units of either bound, or no carriages at all, restarts
            // the slide at 20; otherwise the root stops.
            moveSpeed -= Time.deltaTime*10;
            if (moveSpeed <= 0)
            {
                if(!CheckVailPosition())
                {
                    moveSpeed = 20;
                }
                else
                {
                    trainState = TrainStateEnum.Stop;
                    return;
                }
            }
            
            nextMovePosition = currentPosition + moveDirection * moveSpeed * Time.deltaTime;
            SetWheelsSpeed(moveSpeed);
        }

        public void SetWheelsSpeed(float speed)
        {
            foreach (FairytaleRideTrainWheel wheel in GetComponentsInChildren<FairytaleRideTrainWheel>())
            {
                wheel.SetWheelSpeed(speed);
            }
            // Above speed 5 the loop plays with pitch speed × 0.01 clamped to 0.5–1.5, so 20 gives
            // 0.5 and 100 gives 1. An id whose sound has finished is dropped first so a new loop
            // starts. At 5 or below the sound stops but its id is kept for that check.
            if (speed > 5)
            {
                if (soundId >=0 && !LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying(soundId))
                {
                    LocalSceneManager.Instance.SoundPlayer.SetPitch(soundId, 1);
                    soundId = -1;
                }
                if (soundId < 0)
                {
                    soundId = LocalSceneManager.Instance.SoundPlayer.Play("FairyTailRide_Train_Rails_Loop", transform);
                }
                LocalSceneManager.Instance.SoundPlayer.SetPitch(soundId, Mathf.Clamp(speed * 0.01f, 0.5f, 1.5f));
            }
            else
            {
                if (soundId >= 0)
                {
                    LocalSceneManager.Instance.SoundPlayer.Stop(soundId);
                }
            }

        }

        private bool CheckVailPosition()
        {
            int count = ChildrenItemList.Count;
            // With no carriages it reports invalid, which keeps the slide going in
            // SetNextMovePosition.
            if (count == 0)
            {
                return false;
            }
            Transform middleItem = ChildrenItemList[Mathf.FloorToInt(count * 0.5f)].transform;
            return Mathf.Abs(leftPosition.position.x - middleItem.position.x) > 30 && Mathf.Abs(rightPosition.position.x - middleItem.position.x) > 30;
        }
    }
}
