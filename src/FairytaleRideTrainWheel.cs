/*
 * Spins a wheel at the speed its root last set, choosing the spin direction from which way the
 * wheel moved in x since the previous frame.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// 仅仅控制车厢的轮子，靠摩擦力推动
    /// </summary>
    public class FairytaleRideTrainWheel : MonoBehaviour
    {

        float   currentSpeed;
        bool    canMove;
        float   lastPositionX;
        Vector3 rotateDirection;

        public void SetWheelSpeed(float speed)
        {
            currentSpeed = speed;
            // Speeds of magnitude 1 or less leave the wheel still.
            canMove = Mathf.Abs(speed) > 1;
        }

        private void Update()
        {
            if (canMove)
            {
                // Moving left spins forward around z and moving right spins back. With no x change
                // beyond 0.0001 the wheel stops after this frame's turn. Rotate turns currentSpeed
                // degrees per frame.
                if (lastPositionX - transform.position.x > 0.0001f)
                {
                    rotateDirection = Vector3.forward;
                }
                else if (lastPositionX - transform.position.x < -0.0001f)
                {
                    rotateDirection = Vector3.back;
                }
                else
                {
                    canMove = false;
                }
                transform.Rotate(rotateDirection, currentSpeed);

                lastPositionX = transform.position.x;
            }
        }
    }
}
