using System;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.General
{
    /// <summary>
    /// A door: opening or closing shows its open or closed object, plays its animator (if it has one)
    /// that way, may play the door sound, and raises OnDoorToggle.
    /// </summary>
    public class DoorMechanism : MonoBehaviour
    {
        [SerializeField]
        private bool isOpen;
        [SerializeField]
        private GameObject openObject;
        [SerializeField]
        private GameObject closedObject;
        [SerializeField]
        private StreetSVGAnimator animator;
        [SerializeField]
        private string openSound = "General_Door_Open";
        [SerializeField]
        private string closeSound = "General_Door_Close";

        /// <summary>
        /// Raised with the new state at each ToggleDoor (the scene wires its owner here, e.g. the oven's slot).
        /// </summary>
        public event Action<bool> OnDoorToggle;

        public bool IsOpen { get { return isOpen; } }

        public void ToggleDoor(bool open, bool playSound)
        {
            isOpen = open;
            if (openObject)
            {
                openObject.SetActive(open);
            }
            if (closedObject)
            {
                closedObject.SetActive(!open);
            }
            if (animator)
            {
                animator.direction = open;
                animator.Restart();
            }
            if (playSound)
            {
                LocalSceneManager.Instance.SoundPlayer.Play(open ? openSound : closeSound, transform);
            }
            OnDoorToggle?.Invoke(open);
        }
    }
}
