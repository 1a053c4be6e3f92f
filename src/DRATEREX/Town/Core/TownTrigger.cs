using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A contact zone (the Collider2D on its object) belonging to a holder. When the holder is also a
    /// listener, it hears OnTriggerEnter / OnTriggerExit with the holder of every other trigger whose
    /// collider starts or stops overlapping this one, checked each frame after the moves.
    /// </summary>
    public class TownTrigger : MonoBehaviour
    {
        private static readonly List<TownTrigger> enabledTriggers = new List<TownTrigger>();

        private List<TownTrigger> contacts = new List<TownTrigger>();
        private ITownTriggerHolder holder;

        /// <summary>
        /// The holder set by SetHolder, else the first one on this object or its parents.
        /// </summary>
        private ITownTriggerHolder Holder
        {
            get
            {
                if (holder == null)
                {
                    holder = GetComponentInParent<ITownTriggerHolder>();
                }
                return holder;
            }
        }

        public void SetHolder(ITownTriggerHolder holder)
        {
            this.holder = holder;
        }

        private void OnEnable()
        {
            enabledTriggers.Add(this);
        }

        private void OnDisable()
        {
            enabledTriggers.Remove(this);
        }

        private void LateUpdate()
        {
            ITownTriggerListener listener = Holder as ITownTriggerListener;
            if (listener == null)
            {
                return;
            }
            List<TownTrigger> previous = contacts;
            contacts = enabledTriggers.FindAll(other => other.Holder != null && other.Holder != Holder && Overlaps(other));
            foreach (TownTrigger gone in previous.FindAll(other => !contacts.Contains(other)))
            {
                listener.OnTriggerExit(gone.Holder);
            }
            foreach (TownTrigger came in contacts.FindAll(other => !previous.Contains(other)))
            {
                listener.OnTriggerEnter(came.Holder);
            }
        }

        /// <summary>
        /// Whether both colliders are enabled and their boxes overlap in x and y (z is ignored, as in 2D).
        /// </summary>
        private bool Overlaps(TownTrigger other)
        {
            Collider2D mine = GetComponent<Collider2D>();
            Collider2D theirs = other.GetComponent<Collider2D>();
            if (!mine.enabled || !theirs.enabled)
            {
                return false;
            }
            Bounds a = mine.bounds;
            Bounds b = theirs.bounds;
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }
    }
}
