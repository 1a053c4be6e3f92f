/*
 * Moves an articulated lamp arm so it follows a draggable target. OnTouch moves the target to the
 * touch point and passes the touch to the target's first raycast receiver so the drag starts
 * there. Each drag event first bends middleRoot to lengthen or shorten the light's reach from
 * topRoot, then turns rotateRoot toward the target's angle. An arm sound plays while the arm bends
 * and is stopped when the same finger that started the drag is released.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterAstralLampMovingController : MonoBehaviour, IInitializeable
    {
        [SerializeField] private Transform rotateRoot;
        [SerializeField] private Transform topRoot;

        [SerializeField] private Transform middleRoot;

        [SerializeField] private Transform lightRoot;

        [SerializeField] private Transform middleRootCheckPoint;
        [SerializeField] private Transform lightRootCheckPoint;

        [SerializeField] private FirstAidCenterDraggableTarget draggableTarget;

        int fingerID = 0;
        [SerializeField] private float maxAngle = 40f;
        [SerializeField] private float speed = 2;

        Vector3 lastTargetPosition = Vector3.zero;

        private int soundID = -1;
        public void Initialize()
        {
            if(Application.isPlaying)
            {
                draggableTarget.OnItemDragging -= OnTargetDraging;
                draggableTarget.OnItemDragging += OnTargetDraging;
            }
        }

        public void OnTouch(DPRaycastHit hit)
        {
            // A touch while the target is already being dragged is ignored, so a second finger
            // cannot take over the drag.
            if(draggableTarget.IsDragging)
            {
                return;
            }

            fingerID = hit.touch.fingerId;

            draggableTarget.transform.position = hit.worldPosition;

            // Assumes the target has at least one raycast receiver; index 0 receives the touch.
            draggableTarget.Drag.Settings.raycastReceivers[0].OnReceiverTouch(hit);
        }

        void OnTargetDraging(Transform target)
        {

            UpdateLightPosition(target.position);
            UpdateLightRotation(target.position);

        }

        public void OnRelease(DPTouch touch)
        {
            if(touch.fingerId == fingerID)
            {
                fingerID = -1;
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
                soundID = -1;
            }
        }

        void UpdateLightRotation(Vector3 targetPosition)
        {
            // The target and middle angles are clamped to maxAngle; the light angle uses 360,
            // which Vector2.Angle never exceeds, so it is effectively unclamped.
            float targetAngle = GetAngle(targetPosition, maxAngle);

            float middleAngle = GetAngle(middleRoot.position, maxAngle);

            float lightAngle = GetAngle(lightRoot.position, 360);

            // The arm turns only when the target is more than one frame's step (speed × deltaTime
            // degrees) away from both the middle and light angles, which keeps it from jittering
            // around the target.
            if(Mathf.Abs(targetAngle - middleAngle) > speed * Time.deltaTime
                && Mathf.Abs(targetAngle - lightAngle) > speed * Time.deltaTime)
            {
                // The net result is a positive turn when the target angle exceeds the middle angle
                // and a negative turn otherwise.
                var dir = 1;
                if(targetAngle > middleAngle)
                {
                    var checkPoint = middleRootCheckPoint.position;
                    if(checkPoint.y <= rotateRoot.position.y)
                    {
                        dir = 1;
                    }

                }
                else
                {
                    dir = -1;
                }

                rotateRoot.Rotate(0, 0, dir * speed * Time.deltaTime);
            }
        }

        void UpdateLightPosition(Vector3 targetPosition)
        {
            float targetDistance = Vector2.Distance(targetPosition, topRoot.position);
            float lightDistance = Vector2.Distance(lightRoot.position, topRoot.position);

            // A 0.5-unit dead zone between the target distance and the light distance keeps the
            // arm from bending back and forth.
            if(Mathf.Abs(targetDistance - lightDistance) > 0.5f)
            {
                var targetDir = (Vector2)(targetPosition - topRoot.position);
                var middleDir = (Vector2)(middleRoot.position - topRoot.position);

                if(targetDistance > lightDistance)
                {
                    // To extend, the arm bends positively at 1.7× speed only while its local z is
                    // in [180, 360). If the turn wraps past 360 it snaps to 0; for example z =
                    // 359.5 plus a 1° step reads 0.5, which is below 180, so z is zeroed.
                    if(middleRoot.localEulerAngles.z >= 180 && middleRoot.localEulerAngles.z < 360)
                    {
                        middleRoot.Rotate(0, 0, speed * Time.deltaTime * 1.7f);

                        if(middleRoot.localEulerAngles.z < 180 || middleRoot.localEulerAngles.z >= 360)
                        {
                            middleRoot.localEulerAngles = Vector3.zero;
                        }                        
                    }
                }
                else
                {
                    // To retract, the arm bends negatively only while the light checkpoint is not
                    // above the middle checkpoint, which limits how far it folds.
                    var checkPoint = lightRootCheckPoint.position;
                    if(checkPoint.y <= middleRootCheckPoint.position.y)
                    {
                        middleRoot.Rotate(0, 0, -speed * Time.deltaTime * 1.7f);
                    }
                    
                }

                if(Vector3.Angle(targetDir, middleDir) > 5)
                {
                    // The arm sound starts only when none is tracked or the tracked one has ended,
                    // so sounds do not stack during a drag.
                    if(soundID == -1 || !LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying(soundID))
                    {
                        soundID = LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_AstralLamp_Arm_01", middleRoot);                    
                    }
                }
            }
        }

        float GetAngle(Vector3 targetPosition, float maxValue)
        {
            // Vector2.Angle gives an unsigned 0–180° angle from straight down; the angle is
            // clamped, then made negative for points left of topRoot. For example, with maxAngle
            // 40, a point level with topRoot on its right gives 90, clamped to 40, and on its left
            // gives -40.
            float angle = Vector2.Angle(Vector2.down, targetPosition - topRoot.position);
            if(angle > maxValue)
            { 
                angle = maxValue;
            }

            if(targetPosition.x < topRoot.position.x)
            {
                angle = -angle;
            }

            return angle;
        }
    }
}
