using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// One finger on the touch screen. DPInput keeps the same object up to date while the finger is down.
    /// </summary>
    public class DPTouch
    {
        public int fingerId;

        /// <summary>
        /// Where the finger is, in screen pixels.
        /// </summary>
        public Vector2 touchPosition;

        /// <summary>
        /// Time.frameCount of the frame the finger went down in.
        /// </summary>
        internal int pressFrame;
    }
}
