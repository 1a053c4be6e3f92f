/*
 * Takes a ticket dropped into this slot and opens the linked gate after feeding the ticket in. The
 * ticket is first taken out of the slot and reported as orphaned. It is then deactivated and slid
 * over 0.5 s to insertPosition's local position, and the gate opens only when that move completes.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    using DRATEREX.Town.Core;

    public class PetsParkGateTicketArea : ActionAreaAttachSlot
    {
        [SerializeField] private PetsParkGate gate;
        [SerializeField] private Transform insertPosition;

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            this.RecycleTicket(itemDraggable);
            this.InsertTicket(itemDraggable, () => {
                gate.Open();
            });
        }

        void InsertTicket(ItemDraggable ticket, TweenCallback callback)
        {
            ticket.ToggleObject(ObjectState.InActive);
            ticket.transform.DOLocalMove(insertPosition.localPosition, 0.5f).SetEase(Ease.Linear).OnComplete(callback);

        }

        void RecycleTicket(ItemDraggable ticket)
        {
            this.InterruptAction(ticket);
            LocalSceneManager.Instance.NotifyOrphanItem(ticket, false);
        }
    }
}
