using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Reads the touch screen once a frame: keeps each finger that is down as a live DPTouch, gives a
    /// new press to the receivers of the topmost object under it (SortedRaycaster) and raises
    /// OnTouchUp when a finger lifts. It updates before the other behaviours, so a lifted finger is
    /// reported before they update.
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class DPInput : MonoBehaviour
    {
        private static DPInput instance;

        private readonly Dictionary<int, DPTouch> touches = new Dictionary<int, DPTouch>();
        private int readFrame = -1;

        /// <summary>
        /// The scene's DPInput; when there is none, one made on a hidden object kept across scenes.
        /// </summary>
        public static DPInput Instance
        {
            get
            {
                if (!instance)
                {
                    GameObject host = new GameObject("DPInput");
                    DontDestroyOnLoad(host);
                    instance = host.AddComponent<DPInput>();
                }
                return instance;
            }
        }

        public event Action<DPTouch> OnTouchUp;

        /// <summary>
        /// The finger's live touch, or null when it is not down. Reads this frame's touches first if
        /// that has not happened yet, so behaviours updated before DPInput see the current frame.
        /// </summary>
        public static DPTouch GetTouch(int fingerId)
        {
            DPTouch touch;
            Instance.ReadTouches();
            Instance.touches.TryGetValue(fingerId, out touch);
            return touch;
        }

        /// <summary>
        /// The world point (z = 0) under a screen point, seen by the main camera.
        /// </summary>
        internal static Vector3 ScreenToWorld(Vector2 screenPosition)
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(screenPosition);
            world.z = 0;
            return world;
        }

        private void Awake()
        {
            if (!instance)
            {
                instance = this;
            }
        }

        private void Update()
        {
            if (instance == this)
            {
                ReadTouches();
            }
        }

        /// <summary>
        /// Takes this frame's touches from the touch screen, once a frame whoever asks first.
        /// </summary>
        internal void ReadTouches()
        {
            if (readFrame == Time.frameCount)
            {
                return;
            }
            readFrame = Time.frameCount;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch input = Input.GetTouch(i);
                DPTouch touch;
                if (input.phase == TouchPhase.Began)
                {
                    touch = new DPTouch { fingerId = input.fingerId, touchPosition = input.position, pressFrame = Time.frameCount };
                    touches[input.fingerId] = touch;
                    Press(touch);
                }
                else if (touches.TryGetValue(input.fingerId, out touch))
                {
                    touch.touchPosition = input.position;
                    if (input.phase == TouchPhase.Ended || input.phase == TouchPhase.Canceled)
                    {
                        touches.Remove(input.fingerId);
                        OnTouchUp?.Invoke(touch);
                    }
                }
            }
        }

        /// <summary>
        /// Hands a new touch to the enabled receivers of the topmost object under it that has one.
        /// </summary>
        private static void Press(DPTouch touch)
        {
            Vector3 world = ScreenToWorld(touch.touchPosition);
            List<DPRaycastReceiver> receivers;
            SortedRaycaster.RaycastForward(world, -1, out receivers);
            DPRaycastReceiver top = receivers.Find(receiver => receiver.enabled);
            if (top == null)
            {
                return;
            }
            DPRaycastHit hit = new DPRaycastHit { touch = touch, worldPosition = world };
            foreach (DPRaycastReceiver receiver in receivers.FindAll(r => r.enabled && r.gameObject == top.gameObject))
            {
                receiver.OnReceiverTouch(hit);
            }
        }
    }
}
