using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A clock of the town whose hands show the local time of day: the minute hand steps each
    /// minute, the hour hand moves half a degree a minute.
    /// </summary>
    public class TownClock : SaveableObjectStatic
    {
        [SerializeField]
        protected Transform hourHand;
        [SerializeField]
        protected Transform minuteHand;

        protected virtual void Update()
        {
            System.DateTime now = System.DateTime.Now;
            hourHand.localEulerAngles = new Vector3(0f, 0f, -(now.Hour % 12 * 30f + now.Minute * 0.5f));
            minuteHand.localEulerAngles = new Vector3(0f, 0f, -now.Minute * 6f);
        }
    }
}
