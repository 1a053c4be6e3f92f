using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A vehicle of the town whose wheels turn while it drives.
    /// </summary>
    public class TownVehicle : ObjectInitializer
    {
        [SerializeField]
        private Transform[] wheels = new Transform[0];

        /// <summary>
        /// Degrees a second the wheels turn while driving (clockwise when positive).
        /// </summary>
        [SerializeField]
        private float wheelSpeed = 360f;

        private bool driving;

        public void ToggleDrive(bool on)
        {
            driving = on;
        }

        private void Update()
        {
            if (!driving)
            {
                return;
            }
            foreach (Transform wheel in wheels)
            {
                wheel.Rotate(0f, 0f, -wheelSpeed * Time.deltaTime);
            }
        }
    }
}
