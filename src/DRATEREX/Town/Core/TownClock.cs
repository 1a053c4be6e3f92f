using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A clock of the town whose hands show the local time of day, from the scene's first frame
    /// (Initialize) on: the minute hand steps each minute, the hour hand moves half a degree a minute.
    /// </summary>
    public class TownClock : SaveableObjectStatic
    {
        [SerializeField]
        protected Transform hourHand;
        [SerializeField]
        protected Transform minuteHand;

        /// <summary>
        /// Sets the hands to the time now, so a subclass reading them in its Initialize (after
        /// base.Initialize()) sees the time and not a blank dial.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            ShowTime();
        }

        protected virtual void Update()
        {
            ShowTime();
        }

        /// <summary>
        /// Turns the hands to the local time now.
        /// </summary>
        private void ShowTime()
        {
            System.DateTime now = System.DateTime.Now;
            hourHand.localEulerAngles = new Vector3(0f, 0f, -(now.Hour % 12 * 30f + now.Minute * 0.5f));
            minuteHand.localEulerAngles = new Vector3(0f, 0f, -now.Minute * 6f);
        }
    }
}
