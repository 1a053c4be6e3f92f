/*
 * Tests the DPCommon input layer directly through EngineHost, without a TownScene. Each test calls
 * NewScene, adds objects with 1 × 1 colliders, ends the build, and only then subscribes. It then
 * presses, moves and lifts numbered fingers, stepping frames between the moves. Finger positions
 * are world points turned into screen points by the main camera, so each press lands on a known
 * spot. The tests cover a tap versus a long press, dragging with the grab offset, which of two
 * overlapping receivers is the topmost, and trigger enter and exit.
 */
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The input layer driven from the stand-in's touch screen: taps, drags, the topmost receiver, triggers.
    /// </summary>
    public class InputTests
    {
        /// <summary>
        /// Listens to its own trigger and records the holders that enter and leave it.
        /// </summary>
        private class TriggerListener : MonoBehaviour, ITownTriggerListener, ITownTriggerHolder
        {
            /// <summary>
            /// Holds "enter Name" and "exit Name" in the order they arrive.
            /// </summary>
            public readonly List<string> contacts = new List<string>();

            public void OnTriggerEnter(ITownTriggerHolder holder)
            {
                // The holder is cast to Component to get the object's name. Every holder in these
                // tests is a MonoBehaviour.
                contacts.Add("enter " + ((Component)holder).name);
            }

            public void OnTriggerExit(ITownTriggerHolder holder)
            {
                contacts.Add("exit " + ((Component)holder).name);
            }
        }

        /// <summary>
        /// A holder that listens to nothing.
        /// </summary>
        private class TriggerHolder : MonoBehaviour, ITownTriggerHolder
        {
        }

        [Fact]
        public void ShortTapRaisesOnTapAndLongPressDoesNot()
        {
            NewScene();
            // The button's 1 × 1 collider covers world x 1.5–2.5 and y 0.5–1.5.
            DPTapChecker checker = Touchable("Button", new Vector3(2f, 1f, 0f), "Default", 0).AddComponent<DPTapChecker>();
            EngineHost.EndBuild();
            List<int> taps = new List<int>();
            checker.OnTap += tap => taps.Add(tap.FingerID);

            // Finger 3 presses 0.2 off centre, which is still inside the button. The tap reports
            // that finger id.
            EngineHost.PressFinger(3, ToScreen(new Vector3(2.2f, 1f, 0f)));
            EngineHost.Step();
            EngineHost.LiftFinger(3);
            EngineHost.Step();
            Assert.Equal(new[] { 3 }, taps);

            EngineHost.PressFinger(4, ToScreen(new Vector3(2f, 1f, 0f)));
            // Holding for a full second makes this a long press, so no second tap is added.
            EngineHost.Run(1f);
            EngineHost.LiftFinger(4);
            EngineHost.Step();
            Assert.Equal(new[] { 3 }, taps);
        }

        [Fact]
        public void PressAndMoveDragsTheObjectWithTheFinger()
        {
            NewScene();
            DPDrag2D drag = Touchable("Crate", new Vector3(0f, 0f, 2f), "Default", 0).AddComponent<DPDrag2D>();
            EngineHost.EndBuild();
            List<string> events = new List<string>();
            drag.OnDragStart += d => events.Add("start " + d.transform.position.x.ToString("F1"));
            drag.OnDragEnd += d => events.Add("end");

            // The finger grabs the crate 0.4 to the right of its centre.
            EngineHost.PressFinger(0, ToScreen(new Vector3(0.4f, 0f, 0f)));
            // Two frames without any movement must not start a drag.
            EngineHost.Step();
            EngineHost.Step();
            Assert.Empty(events);

            // Drag start is raised while the crate is still at x 0.0. The crate then follows the
            // finger, keeping the offset and its z: 3.4 - 0.4 = 3, at z 2.
            EngineHost.MoveFinger(0, ToScreen(new Vector3(3.4f, 2f, 0f)));
            EngineHost.Step();
            Assert.Equal(new[] { "start 0.0" }, events);
            Near(new Vector3(3f, 2f, 2f), drag.transform.position);

            EngineHost.MoveFinger(0, ToScreen(new Vector3(-2f, -1f, 0f)));
            EngineHost.Step();
            EngineHost.LiftFinger(0);
            EngineHost.Step();
            Assert.Equal(new[] { "start 0.0", "end" }, events);
            // After the lift, the crate stays where the finger left it: -2 - 0.4 = -2.4.
            Near(new Vector3(-2.4f, -1f, 2f), drag.transform.position);
        }

        [Fact]
        public void TopmostOfTwoOverlappingReceiversHearsTheTouch()
        {
            NewScene();
            // The back receiver has the higher sorting order (10), but it is on the Default layer.
            // The front one is on Foreground with order 1.
            DPRaycastReceiver back = Touchable("Back", Vector3.zero, "Default", 10).AddComponent<DPRaycastReceiver>();
            DPRaycastReceiver front = Touchable("Front", new Vector3(0.3f, 0f, 0f), "Foreground", 1).AddComponent<DPRaycastReceiver>();
            EngineHost.EndBuild();
            List<string> heard = new List<string>();
            foreach (DPRaycastReceiver receiver in new[] { back, front })
            {
                string name = receiver.name;
                receiver.OnTouch += hit => heard.Add(name + " touch");
                receiver.OnTouching += hit => heard.Add(name + " touching");
                receiver.OnTouchAndRelease += hit => heard.Add(name + " release");
            }

            // x 0.1 is inside both colliders.
            EngineHost.PressFinger(1, ToScreen(new Vector3(0.1f, 0f, 0f)));
            EngineHost.Step();
            EngineHost.Step();
            EngineHost.LiftFinger(1);
            EngineHost.Step();

            // Only the front receiver hears the touch, so the layer decides before the order. It
            // gets each event once.
            Assert.Equal(new[] { "Front touch", "Front touching", "Front release" }, heard);
        }

        [Fact]
        public void TriggerListenerHearsAHolderEnterAndLeave()
        {
            NewScene();
            TriggerListener flower = Touchable("Flower", Vector3.zero, "Default", 0).AddComponent<TriggerListener>();
            // The flower's own trigger reports to the flower, both as listener and as holder.
            flower.gameObject.AddComponent<TownTrigger>().SetHolder(flower);
            // The ball starts 3 units away, so nothing touches it yet.
            GameObject ball = Touchable("Ball", new Vector3(3f, 0f, 1f), "Default", 0);
            ball.AddComponent<TriggerHolder>();
            ball.AddComponent<TownTrigger>();
            EngineHost.EndBuild();

            // The first step takes the starting state, which has no contact.
            EngineHost.Step();
            // At (0.8, 0.5) the ball's box overlaps the flower's box. The ball's z of 1 makes no
            // difference to the contact.
            ball.transform.position = new Vector3(0.8f, 0.5f, 1f);
            EngineHost.Step();
            EngineHost.Step();
            // Moving the ball to x -3 separates them, so only one exit follows the single enter.
            ball.transform.position = new Vector3(-3f, 0f, 1f);
            EngineHost.Step();

            Assert.Equal(new[] { "enter Ball", "exit Ball" }, flower.contacts);
        }

        /// <summary>
        /// Resets the engine, adds a camera at z = -10 and begins a build (the test ends it).
        /// </summary>
        private static void NewScene()
        {
            // Removes whatever the previous test left behind before the new build starts.
            EngineHost.Reset();
            EngineHost.BeginBuild();
            GameObject camera = new GameObject("Camera");
            // The camera at z -10 is the main camera that ToScreen uses.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Camera>();
        }

        /// <summary>
        /// An object with a 1 x 1 box collider and an SVGRenderer on the given sorting layer and order.
        /// </summary>
        private static GameObject Touchable(string name, Vector3 position, string layer, int order)
        {
            GameObject target = new GameObject(name);
            target.transform.position = position;
            target.AddComponent<BoxCollider2D>();
            SVGRenderer renderer = target.AddComponent<SVGRenderer>();
            renderer.sortingLayerName = layer;
            // The touch tests rank overlapping objects by this layer and order.
            renderer.sortingOrder = order;
            return target;
        }

        private static Vector2 ToScreen(Vector3 world)
        {
            // The screen point's depth is dropped when the result is converted to Vector2.
            return Camera.main.WorldToScreenPoint(world);
        }
    }
}
