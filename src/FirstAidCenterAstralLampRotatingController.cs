/*
 * Turns a lamp head toward a draggable target. OnTouch passes the touch to the target's first
 * raycast receiver without moving the target. Each drag event eases rotateRoot's z angle toward
 * the target's signed angle from straight down. An arm sound plays while the head is far from the
 * target and is stopped when the starting finger is released.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterAstralLampRotatingController : MonoBehaviour, IInitializeable
    {
        [SerializeField] private Transform rotateRoot;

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
            if(draggableTarget.IsDragging)
            {
                return;
            }

            fingerID = hit.touch.fingerId;

            draggableTarget.Drag.Settings.raycastReceivers[0].OnReceiverTouch(hit);
        }

        void OnTargetDraging(Transform target)
        {
            UpdateLightAngle(target.position);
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

        void Update()
        {

        }

        void UpdateLightAngle(Vector3 targetPosition)
        {
            var dir = (Vector2)(targetPosition - rotateRoot.position);
            float targetAngle = Vector2.Angle(Vector2.down, dir);
            // Targets more than maxAngle from straight down are ignored rather than clamped, so
            // the head stays where it is.
            if(targetAngle > maxAngle)
            { 
                return;
            }

            if(targetPosition.x < rotateRoot.position.x)
            {
                targetAngle = -targetAngle;
            }
            
            // eulerAngles.z lies in 0–360; values above 180 are mapped to negative so they compare
            // with the signed target angle, for example 350 becomes -10.
            float currentAngle = rotateRoot.eulerAngles.z;
            if(currentAngle > 180)
            {
                currentAngle = currentAngle - 360;
            }

            if(Mathf.Abs(currentAngle - targetAngle) > 10)
            {
                // The sound starts only when the head is more than 10° off target and no tracked
                // sound is playing.
                if(soundID == -1 || !LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying(soundID))
                {
                    soundID = LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_AstralLamp_Arm_02", transform);
                }
            }

            // Each drag event moves a speed × deltaTime fraction of the gap; for example, speed 2
            // at 60 fps covers about 3.3% per event, and Lerp clamps the fraction at 1.
            targetAngle = Mathf.Lerp(currentAngle, targetAngle, speed * Time.deltaTime);

            rotateRoot.eulerAngles = new Vector3(0,0,targetAngle);
        }
    }
}
