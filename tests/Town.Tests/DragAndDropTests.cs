/*
 * Builds small scenes with TownScene, wiring areas and draggable items before Start, then drives
 * them with simulated finger input (Hold, Lift, Drag, Wait). Each test then checks parents, world
 * positions and each area's PossessedObjects. Bench and Seat override the owner and slot hooks to
 * append to one shared static log, so the first test can check the exact order of the attach,
 * position, detach and interrupt events. Every drop point is chosen to lie inside or outside an
 * area's 2 x 2 collider on purpose. An area made under the bench's transform is owned by the
 * bench.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The drag-and-drop chain driven by a finger: an item dropped on an area that takes it moves
    /// into it and the area's owner hears each step; refused items stay free where they fell.
    /// </summary>
    public class DragAndDropTests
    {
        /// <summary>
        /// Static because the nested Bench and Seat hooks hold no reference to the test instance;
        /// only the first test writes and reads it, and it clears it first. xUnit runs the facts of
        /// one class one after another, so they never write into it at the same time.
        /// </summary>
        private static readonly List<string> log = new List<string>();

        /// <summary>
        /// Owns the areas under it and logs what its hooks hear.
        /// </summary>
        private sealed class Bench : SaveableObjectStatic
        {
            /// <summary>
            /// Only checked to be above zero, since how many hover calls arrive depends on the
            /// input steps.
            /// </summary>
            public int Hovers;

            protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
            {
                log.Add("attached " + item.name);
            }

            protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
            {
                log.Add("detached " + item.name);
            }

            protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
            {
                Hovers++;
            }

            protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
            {
                log.Add("in position " + item.name);
            }
        }

        /// <summary>
        /// A slot that logs its hooks with the number of items it holds at that moment.
        /// </summary>
        private sealed class Seat : ActionAreaAttachSlot
        {
            /// <summary>
            /// base runs first, so the count logged is the slot's state after it has handled the
            /// event: the test expects 1 here and 0 after an interrupt.
            /// </summary>
            protected override void OnItemPositioned(ItemDraggable item)
            {
                base.OnItemPositioned(item);
                log.Add("positioned " + PossessedObjects.Count);
            }

            protected override void OnActionInterrupted(ItemDraggable item)
            {
                base.OnActionInterrupted(item);
                log.Add("interrupted " + PossessedObjects.Count);
            }
        }

        [Fact]
        public void DroppedItemMovesIntoTheSlotAndDraggingItOutInterruptsIt()
        {
            // The log is static and may still hold entries from an earlier run, so it is emptied
            // before any object is made.
            log.Clear();
            TownScene scene = new TownScene();
            Bench bench = scene.Add<Bench>("Bench", 3, 0);
            // Made under bench.transform at the same point (3, 0), which makes the bench its
            // owner, so the attach, detach and hover hooks reach Bench.
            Seat seat = SlotUnder<Seat>(scene, bench.transform, 3, 0);
            ItemDraggable ball = scene.Item<ItemDraggable>("Ball", -3, 0);
            // All wiring, including the seat's attach point at (3.5, 0.5), must be done before
            // Start.
            scene.Start();

            // The finger is pressed on the ball and moved to (2.8, -0.6), within a unit of the
            // seat's centre, but it is not lifted, so the owner keeps getting hover calls.
            scene.Hold(new Vector3(-3f, 0f, 0f), new Vector3(2.8f, -0.6f, 0f));
            Assert.True(bench.Hovers > 0);
            // On release the ball is attached at once but has only begun moving, so only the
            // attach hook has logged and the ball is still short of the attach point's x of 3.5.
            scene.Lift();
            Assert.Equal(new[] { "attached Ball" }, log);
            Assert.Same(ball, seat.PossessedObjects[0]);
            Assert.True(ball.transform.position.x < 3.45f);

            // One second of scene time lets the ball reach (3.5, 0.5); the slot's positioned hook
            // runs before the owner hears "in position", and the ball ends parented to the seat.
            scene.Wait(1f);
            Assert.Equal(new[] { "attached Ball", "positioned 1", "in position Ball" }, log);
            Assert.Same(seat.transform, ball.transform.parent);
            Assert.Equal(3.5f, ball.transform.position.x, 3);
            Assert.Equal(0.5f, ball.transform.position.y, 3);

            log.Clear();
            // Subscribed only now so the earlier steps are not logged; it records how many items
            // the seat holds when drag start is raised.
            ball.OnItemDragStart += item => log.Add("drag start, held " + seat.PossessedObjects.Count);
            // Starting on the ball's resting point picks it up again. The expected order shows the
            // seat releases it and runs its interrupt hook before drag start is raised; (-2, 2) is
            // outside every area, so the ball ends unparented there.
            scene.Drag(new Vector3(3.5f, 0.5f, 0f), new Vector3(-2f, 2f, 0f));
            Assert.Equal(new[] { "detached Ball", "interrupted 0", "drag start, held 0" }, log);
            Assert.False(seat.IsSlotTaken());
            Assert.Null(ball.transform.parent);
            Assert.Equal(-2f, ball.transform.position.x, 3);
            Assert.Equal(2f, ball.transform.position.y, 3);
        }

        [Fact]
        public void RefusingTakenOrHiddenAreasLeaveTheItemFree()
        {
            TownScene scene = new TownScene();
            // A free-standing area with no parent; restricting acceptedSizes to ItemBig makes it
            // refuse the items made below, as the first drag checks.
            ActionAreaAttach bigOnly = SlotUnder<ActionAreaAttach>(scene, null, -3, 3);
            Set(bigOnly, "acceptedSizes", ItemDraggableSize.ItemBig);
            ActionAreaAttachSlot slot = SlotUnder<ActionAreaAttachSlot>(scene, null, 3, 0);
            ItemDraggable first = scene.Item<ItemDraggable>("First", -3, 0);
            ItemDraggable second = scene.Item<ItemDraggable>("Second", 0, -3);
            scene.Start();

            // The refused item is not sent back: it stays free at the drop point (-3, 3).
            scene.Drag(new Vector3(-3f, 0f, 0f), new Vector3(-3f, 3f, 0f));
            Assert.Empty(bigOnly.PossessedObjects);
            Assert.Equal(3f, first.transform.position.y, 3);

            // First fills the empty slot; second is then dropped at (2.6, -0.4), also over that
            // slot, and is left free there because the slot is taken.
            scene.Drag(new Vector3(-3f, 3f, 0f), new Vector3(3f, 0f, 0f));
            scene.Drag(new Vector3(0f, -3f, 0f), new Vector3(2.6f, -0.4f, 0f));
            Assert.Equal(new SaveableObject[] { first }, slot.PossessedObjects);
            Assert.Null(second.transform.parent);
            Assert.Equal(2.6f, second.transform.position.x, 3);

            // Hiding the area turns off the SVGRenderer of the item it holds, and making the area
            // active again turns it back on.
            slot.ToggleArea(ObjectState.InActiveAndHiding);
            Assert.False(first.GetComponent<SVGRenderer>().enabled);
            slot.ToggleArea(ObjectState.Active);
            Assert.True(first.GetComponent<SVGRenderer>().enabled);

            // With the slot hidden and first released by InterruptAction, second is dragged to
            // (2.4, 0.2), still over the slot. The slot stays empty, so a hidden area takes
            // nothing even when it is free.
            slot.ToggleArea(ObjectState.InActiveAndHiding);
            slot.InterruptAction(first);
            scene.Drag(new Vector3(2.6f, -0.4f, 0f), new Vector3(2.4f, 0.2f, 0f));
            Assert.Empty(slot.PossessedObjects);
            // Once the slot is active again, it takes second when second is dropped back at (2.6,
            // -0.4).
            slot.ToggleArea(ObjectState.Active);
            scene.Drag(new Vector3(2.4f, 0.2f, 0f), new Vector3(2.6f, -0.4f, 0f));
            Assert.Equal(new SaveableObject[] { second }, slot.PossessedObjects);
        }

        /// <summary>
        /// An area with a 2 x 2 collider; a slot gets its attach point half a unit up and right.
        /// </summary>
        private static T SlotUnder<T>(TownScene scene, Transform parent, float x, float y) where T : ActionAreaAttach
        {
            // parent may be null for a free-standing area; passing the bench's transform makes the
            // bench the area's owner.
            T area = scene.Area<T>(null, x, y, parent);
            // Only slots get an attach point; any other area is returned as made.
            if (area is ActionAreaAttachSlot)
            {
                // The Spot object is a child of the area, so the point moves with it; positioning
                // ends there, as the first test checks at (3.5, 0.5).
                Set(area, "slotAttachPoint", scene.Add("Spot", x + 0.5f, y + 0.5f, area.transform).transform);
            }
            return area;
        }
    }
}
