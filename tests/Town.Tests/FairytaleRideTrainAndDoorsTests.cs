/*
 * Tests the fairytale ride's train, barrier, rotating door and small props by wiring components
 * through Set and driving them with simulated fingers and frame steps. xUnit makes a new class
 * instance per test, so each test gets its own scene and fields. Ride builds the track, root pool,
 * barrier sign, light and cars, and stores them in fields that X and Chain read. Touchable adds a
 * touch target of any type. DragCar moves a car slowly enough that it never coasts, while flicks
 * through scene.Hold with few steps do make it coast. Shown and Angle read frame names and signed
 * rotations.
 */
using System.Linq;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The fairytale ride's toy train, railway barrier, rotating door and props, each driven from
    /// the scene's first frame, fingers on the touch screen and frame steps.
    /// </summary>
    public class FairytaleRideTrainAndDoorsTests
    {
        /// <summary>
        /// The looping rails sound is in scene.Playing only while the train is moving on its own.
        /// </summary>
        private const string Rails = "FairyTailRide_Train_Rails_Loop";
        private TownScene scene = new TownScene();
        /// <summary>
        /// Indexed in the order of the xs passed to Ride; each car's slotId is that index.
        /// </summary>
        private FairytaleRideTrain[] cars;
        private FairytaleRideRailwaySign sign;
        /// <summary>
        /// Red sits on the light's own object and green on its child; only one of them is enabled
        /// at a time.
        /// </summary>
        private SVGRenderer red;
        private SVGRenderer green;

        [Fact]
        public void TrainCouplesCarriesItemsCoastsWrapsAndStopsAtTheClosedBarrier()
        {
            // The barrier is at 30, and the cars start at -20, -15 and 5.
            Ride(30f, -20f, -15f, 5f);
            // The seat sits on the first car, and only the ball is kept there; the cup stays where
            // it was dropped.
            var seat = scene.Area<FairytaleRideTrainSlot>("Seat", -20f, 3f, cars[0].transform);
            var ball = scene.Item<ItemDraggable>("Ball", -25f, 8f);
            var cup = scene.Item<ItemDraggable>("Cup", -15f, 8f);
            scene.Start();
            EngineHost.Step();
            // Each car has a pooled root; the first two, 5 apart, coupled.
            Assert.Same(cars[0].transform.parent, cars[1].transform.parent);
            Assert.True(Chain(1) && !Chain(2));
            scene.Drag(V(-25f, 8f), V(-20f, 3f));
            scene.Drag(V(-15f, 8f), V(-20f, 3f));
            Assert.Equal(new SaveableObject[] { ball }, seat.PossessedObjects);

            // Dragged right (and down: cars keep to the rails), the train meets the third car, which couples.
            DragCar(-20f, -5f, -4f);
            // The first car moves 15 to -5 and the second follows to 0, while the third, met and
            // coupled, ends at 6.6. keepY holds every car at y 0 despite the drag towards -4.
            Assert.Equal(6.6f, X(2), 3);
            Assert.All(cars, c => Assert.Equal(0f, c.transform.position.y));
            Assert.Equal(3f, ball.transform.position.y, 3);
            Assert.True(Chain(2) && !scene.Playing.Contains(Rails));
            // There have been two couplings, and each recorded one attach sound.
            Assert.Equal(2, scene.Sounds.Count(n => n == "FairyTailRide_Train_Attach"));
            // The seated ball follows the first car in x and keeps its seat height of 3.
            Assert.Equal(X(0), ball.transform.position.x, 3);
            Assert.Equal(-20f, cup.transform.position.x, 3);

            // Flicked, it coasts, slows, is pushed on, wraps round and stops near the barrier.
            scene.Hold(V(-5, 0), V(-15, 0), 6);
            EngineHost.LiftFinger(0);
            scene.Wait(2.5f);
            // Passing the left end at -40 shows the train wrapping round from the other side.
            Assert.True(X(0) < -40f && scene.Playing.Contains(Rails));
            Assert.NotEqual(0f, cars[0].GetComponentInChildren<FairytaleRideTrainWheel>().transform.eulerAngles.z);
            scene.Wait(1f);
            float stop = X(0);
            // After the wrap the train stops between 39.5 and 40, short of the closed barrier at
            // 30.
            Assert.InRange(stop, 39.5f, 40f);
            Assert.True(stop == ball.transform.position.x && !scene.Playing.Contains(Rails));
            // It cannot be dragged towards the closed barrier.
            DragCar(stop, stop - 5f);
            Assert.Equal(stop, X(0), 3);
        }

        [Fact]
        public void SecondFingerSplitsTheTrainAndTheRestComesToRest()
        {
            // The sign at 100 is off the track, so it stops nothing. All three cars start 5 apart.
            Ride(100f, -5f, 0f, 5f);
            scene.Start();
            EngineHost.Step();
            scene.Hold(V(-5, 0), V(-4, 0), 2);
            // The last argument selects finger 1, which holds the second car on its own after
            // finger 0 has nudged the train 1 to the right.
            scene.Hold(V(1.8f, 0), V(11.8f, 0), 10, 1);
            // The second car takes the third under a pooled root and uncouples.
            Assert.Same(cars[1].transform.parent, cars[2].transform.parent);
            // The new root comes from the pool and is named "1" or "2".
            Assert.Contains(cars[1].transform.parent.name, new[] { "1", "2" });
            Assert.False(Chain(1));

            // The first car, flicked on its own, coasts a little and rests.
            scene.Move(V(-4, 0), V(-3, 0), 3);
            EngineHost.LiftFinger(0);
            scene.Wait(2f);
            float rest = X(0);
            scene.Wait(2f);
            Assert.Equal(rest, X(0));
            Assert.InRange(rest, -3f, 5f);
            // The second car is still held by finger 1 at exactly 11.8, and the rails sound is
            // off.
            Assert.True(X(1) == 11.8f && !scene.Playing.Contains(Rails));
        }

        [Fact]
        public void BarrierTapRaisesAndLowersItButNotOntoACar()
        {
            // The sign is at (8,5), and the cars start at -30, 0 and 30.
            Ride(8f, -30f, 0f, 30f);
            scene.Start();
            Assert.True(red.enabled && !green.enabled);
            scene.Tap(V(8f, 5f));
            scene.Wait(0.5f);
            Assert.True(sign.IsSignOpen && green.enabled && !red.enabled);
            // The open sign shows the graphic named "3", and the closed one shows "0".
            Assert.Equal("3", Shown(sign));
            // Not lowered onto a car 8 away; once the car is dragged off, it is.
            scene.Tap(V(8f, 5f));
            Assert.True(sign.IsSignOpen && green.enabled);
            DragCar(0f, -12f);
            scene.Tap(V(8f, 5f));
            scene.Wait(0.5f);
            Assert.True(!sign.IsSignOpen && red.enabled && !green.enabled);
            Assert.Equal("0", Shown(sign));
            // Exactly one barrier-up and one barrier-down sound were recorded, in that order.
            Assert.Equal(new[] { "FairyTailRide_Train_Barrier_Up", "FairyTailRide_Train_Barrier_Down" }, scene.Sounds.Where(n => n.Contains("Barrier")));
        }

        [Fact]
        public void RopePullTurnsTheDoorAndSendsTheAnimalOnItToAnotherScene()
        {
            // The Castle scene only needs a LocalSceneManager, so the door's switch has somewhere
            // to land.
            EngineHost.RegisterScene("Castle", () => new GameObject("Manager").AddComponent<LocalSceneManager>());
            var door = Touchable<FairytaleRideRotateDoor, DPRaycastReceiver>("Door", "touchEvent");
            StreetSVGAnimator on = Animator(scene.Add("On"), 8);
            StreetSVGAnimator off = Animator(scene.Add("Off"), 8);
            Set(door, "turnOnAnimation", new[] { on }, "turnOffAnimation", new[] { off });
            // Both door clips last 0.3 s, which sets the waits used after a turn.
            Set(door, "areaAnimation", Clips(door.gameObject, 0.3f, "RotateDoorTurnOn", "RotateDoorTurnOff"));
            var platform = scene.Area<ActionAreaAttach>("Platform", 0f, -3f);
            var gate = scene.Add<FairytaleRideRotateSceneDoor>("Gate");
            Set(gate, "targetScene", "Castle");
            Set(door, "areaAttach", platform, "rotateSceneDoor", gate);
            var rope = scene.Add<FairytaleRideRope>("Rope", 6f, -15f);
            // The rope's handle is a 1 × 4 receiver at (6,1.9).
            var handle = scene.Area<DPRaycastReceiver>("Handle", 6f, 1.9f, rope.transform, 1f, 4f);
            Animation clips = Clips(rope.gameObject, 0.5f, "Idle", "Pull", "Tap");
            Set(rope, "ropeAnimation", clips, "ropeIdleName", "Idle", "ropePullName", "Pull", "ropeTapName", "Tap");
            Set(rope, "ropeTouch", handle, "rotateDoor", door);
            var dog = scene.Item<Animal>("Dog", -5f, -3f);
            scene.Start();

            // A touch turns the platform out; one during the turn is ignored.
            scene.Tap(Vector3.zero);
            scene.Tap(Vector3.zero);
            Assert.True(off.SvgRender.enabled && !on.SvgRender.enabled);
            scene.Wait(0.5f);
            Assert.Equal(new[] { "General_Gate_Stone_Close" }, scene.Sounds);

            // A quick tap on the rope only plays its tap clip.
            scene.Tap(V(6f, 1.9f));
            Assert.True(clips.IsPlaying("Tap"));
            Assert.DoesNotContain("AmusementPark_Slingshot_Tension", scene.Playing);
            scene.Drag(V(-5f, -3f), V(0f, -3f));
            Assert.Same(dog, platform.PossessedObjects.Single());
            // The dog's sorting order while on the platform, compared after the door turns.
            int order = dog.GetOrderInLayer();

            // Pulling the rope turns the door: the dog goes behind it, then to the castle.
            scene.Hold(V(6, 1.9f), V(6, -4), 15);
            Assert.Equal(-4f, handle.transform.position.y, 3);
            EngineHost.LiftFinger(0);
            EngineHost.Step();
            // Turning the door drops the dog's order by 90, putting it behind the door.
            Assert.Equal(order - 90, dog.GetOrderInLayer());
            Assert.Contains("General_Gate_Stone_Open", scene.Sounds);
            scene.Wait(0.3f);
            Assert.Equal("Castle", SceneManager.GetActiveScene().name);
            // The dog is carried across the switch as a root object of the Castle scene.
            Assert.Contains(dog.gameObject, SceneManager.GetActiveScene().GetRootGameObjects());
        }

        [Fact]
        public void PillarTapSinksTheStoneAndSwapsTheCatWhileItIsDown()
        {
            var pillar = Touchable<FairytaleRidePillar, DPTapChecker>("Pillar", "tapChecker");
            StreetSVGAnimator up = Animator(scene.Add("Up"), 2);
            StreetSVGAnimator down = Animator(scene.Add("Down"), 2);
            GameObject stone = scene.Add("Stone");
            GameObject cat = scene.Add("Cat");
            StreetSVGAnimator catAnimation = Animator(cat, 30);
            cat.SetActive(false);
            Set(pillar, "upSVGAnimation", up, "downSVGAnimation", down, "catAnimation", catAnimation, "stone", stone, "cat", cat);
            // The stone sinks towards the End point at y -2.
            Set(pillar, "moveEndPoint", scene.Add("End", 0f, -2f).transform);
            scene.Start();
            Assert.True(up.SvgRender.enabled && !down.SvgRender.enabled);

            scene.Tap(Vector3.zero);
            scene.Wait(1f);
            scene.Tap(Vector3.zero);
            Assert.True(stone.transform.position.y < -0.5f && !cat.activeSelf);
            scene.Wait(1f);
            Assert.True(cat.activeSelf);
            scene.Wait(2f);
            Assert.True(stone.transform.position.y == 0f && catAnimation.isPlaying);
            scene.Tap(Vector3.zero);
            scene.Wait(4f);
            Assert.False(cat.activeSelf);
            string[] round = { "EnchantedCafe_Burrow_Open", "EnchantedCafe_Burrow_Close" };
            // The recorded sounds are exactly two rounds of burrow open and close, in order.
            Assert.Equal(round.Concat(round), scene.Sounds);
        }

        [Fact]
        public void SmallBlackBallRollsOutOnATouchAndBackFiveSecondsLater()
        {
            var ball = Touchable<FairytaleRideSmallBlackBall, DPRaycastReceiver>("Ball", "touch");
            Animation animation = Clips(ball.gameObject, 1f, "SmallBlackBallMoveOut");
            Set(ball, "moveAnimation", animation);
            scene.Start();
            AnimationState roll = animation["SmallBlackBallMoveOut"];
            scene.Tap(Vector3.zero);
            // Speed 1 means the clip is playing forwards, rolling the ball out.
            Assert.True(roll.enabled && roll.speed == 1f);
            scene.Wait(2f);
            // A touch before the five seconds are up does nothing.
            scene.Tap(Vector3.zero);
            Assert.False(animation.isPlaying);
            scene.Wait(3f);
            // Three seconds later (five after the first touch), the clip plays in reverse and has
            // started back from its end.
            Assert.True(roll.enabled && roll.speed == -1f && roll.time > 0.5f);
        }

        [Fact]
        public void WindowsOpenOnATapWithTwinklingStarsAndCloseOnTheNext()
        {
            var windows = Touchable<FairytaleRideWindows, DPTapChecker>("Windows", "tapChecker");
            Animation animation = Clips(windows.gameObject, 1f, "KaleidoscopeWindowsEffect");
            Set(windows, "windowsAnimation", animation);
            Transform[] stars = { scene.Add("Star").transform, scene.Add("Star").transform };
            Set(windows, "startList", stars);
            scene.Start();
            AnimationState clip = animation["KaleidoscopeWindowsEffect"];
            scene.Tap(Vector3.zero);
            // A tap while the windows are opening is ignored.
            scene.Tap(Vector3.zero);
            Assert.True(clip.enabled && clip.speed == 1f);
            scene.Wait(2.5f);
            // Halfway through their twinkle, each star's scale lies strictly between 0 and 1.
            Assert.All(stars, s => Assert.InRange(s.localScale.x, 0.01f, 0.99f));
            scene.Tap(Vector3.zero);
            scene.Wait(0.5f);
            Assert.True(clip.enabled && clip.speed == -1f);
            // Closing the windows plays the clip in reverse and shrinks the stars to zero.
            Assert.All(stars, s => Assert.Equal(Vector3.zero, s.localScale));
        }

        [Fact]
        public void PosterBlinksItsEyesOnEachTouch()
        {
            var poster = Touchable<FairytaleRidePoster, DPRaycastReceiver>("Poster", "touchEvent");
            StreetSVGAnimator eyes = Animator(scene.Add("Eyes"), 6);
            eyes.SvgRender.enabled = false;
            Set(poster, "blinkEyeAnimation", eyes);
            scene.Start();
            // Start re-enables the eyes' renderer without playing the animation.
            Assert.True(eyes.SvgRender.enabled && !eyes.isPlaying);
            scene.Tap(Vector3.zero);
            Assert.True(eyes.isPlaying);
            scene.Wait(0.5f);
            // A blink stops on the graphic named "5", and the next touch restarts it, showing "1"
            // at once.
            Assert.True(!eyes.isPlaying && Shown(eyes) == "5");
            scene.Tap(Vector3.zero);
            Assert.Equal("1", Shown(eyes));
        }

        [Fact]
        public void MushroomsSwayBackAndForthOutOfStep()
        {
            var mushroom = scene.Add<FairytaleRideMushroom>("Mushrooms");
            Transform[] caps = { scene.Add("Cap").transform, scene.Add("Cap").transform };
            Set(mushroom, "target", caps);
            scene.Start();
            float[] start = caps.Select(Angle).ToArray();
            float[] low = new float[2];
            // low keeps each cap's smallest angle as a fraction of its start angle, so reaching -1
            // means a cap swung to the mirror of its start.
            for (int frame = 0; frame < 1200; frame++)
            {
                EngineHost.Step();
                low[0] = Mathf.Min(low[0], Angle(caps[0]) / start[0]);
                low[1] = Mathf.Min(low[1], Angle(caps[1]) / start[1]);
            }
            // Each swings from its angle (4 to 6 degrees) to the opposite one, out of step.
            Assert.All(start, a => Assert.InRange(Mathf.Abs(a), 4f, 6f));
            Assert.All(low, l => Assert.Equal(-1f, l, 2));
            // Different final fractions show the two caps are not swinging in step.
            Assert.NotEqual(Angle(caps[0]) / start[0], Angle(caps[1]) / start[1], 2);
        }

        [Fact]
        public void WoodBoxHidesTheShelfWhileItHoldsAnItem()
        {
            var box = scene.Area<FairytaleRideWoodBoxArea>("Box", 4f, 0f);
            var shelf = scene.Area<ActionAreaAttach>("Shelf", -4f, 0f);
            var effect = Set(scene.Add<EffectController>("Sparkle"), "duration", 5f);
            Set(box, "itemArea", shelf, "effect", effect);
            var jam = scene.Item<ItemDraggable>("Jam", -4f, -4f);
            var key = scene.Item<ItemDraggable>("Key", 0f, -4f);
            scene.Item<ItemDraggable>("Nut", 0f, 4f);
            scene.Start();
            scene.Drag(V(-4f, -4f), V(-4f, 0f));
            scene.Drag(V(0f, -4f), V(4f, 0f));
            // Filling the box hides the shelf's jam and plays the sparkle. The effect lasts 5 s,
            // so it is still on at the later check.
            Assert.True(!jam.GetComponent<SVGRenderer>().enabled && effect.isPlaying());
            // The hidden shelf takes nothing.
            scene.Drag(V(0f, 4f), V(-4f, 0f));
            Assert.Equal(new SaveableObject[] { jam }, shelf.PossessedObjects);
            // Dragging the key out of the box brings the jam back into view.
            scene.Drag(key.transform.position, V(0f, -4f));
            Assert.True(jam.GetComponent<SVGRenderer>().enabled && effect.isPlaying());
        }

        [Fact]
        public void StringHoldsOneItemDroppedOnIt()
        {
            var line = scene.Area<FairytaleRideStringArea>("String", 0f, 3f);
            var sock = scene.Item<ItemDraggable>("Sock", -3f, 0f);
            var hat = scene.Item<ItemDraggable>("Hat", 3f, 0f);
            scene.Start();
            scene.Drag(V(-3f, 0f), V(0f, 3f));
            scene.Drag(V(3f, 0f), V(0.5f, 3f));
            Assert.Equal(new SaveableObject[] { sock }, line.PossessedObjects);
            // The taken item is parented to the string, while the refused one stays at the top
            // level.
            Assert.Same(line.transform, sock.transform.parent);
            Assert.Null(hat.transform.parent);
        }

        private float X(int car)
        {
            return cars[car].transform.position.x;
        }

        private bool Chain(int car)
        {
            // Child 0 is the car's Chain object, added first in Ride; it is active while the car
            // is coupled to the car ahead.
            return cars[car].transform.GetChild(0).gameObject.activeSelf;
        }

        /// <summary>The ride, not started: track from -40 to 40, root pool, a car at each x, closed barrier at signX.</summary>
        private void Ride(float signX, params float[] xs)
        {
            // Sets the camera's half-height to 20 world units.
            Camera.main.orthographicSize = 20f;
            var track = scene.Add<FairytaleRideTrainTrack>("Track");
            var pool = scene.Add<CachePool>("Pool");
            // The pool hands out FairytaleRideTrainRoot objects that coupled cars share as their
            // parent.
            Set(pool, "prefab", scene.Add<FairytaleRideTrainRoot>("Root").gameObject);
            Set(track, "rootCachePool", pool, "leftPoint", scene.Add("Left", -40f, 0f, track.transform).transform);
            Set(track, "rightPoint", scene.Add("Right", 40f, 0f, track.transform).transform);
            sign = Touchable<FairytaleRideRailwaySign, DPRaycastReceiver>("Sign", "touchEvent");
            sign.transform.position = V(signX, 5f);
            Set(sign, "signAnimation", Animator(sign.gameObject, 4), "trainTrack", track);
            var light = scene.Add<FairytaleRideRailwayLight>("Light");
            red = light.gameObject.AddComponent<SVGRenderer>();
            green = scene.Add<SVGRenderer>("Green", 0, 0, light.transform);
            Set(light, "redLight", new[] { red }, "greenLight", new[] { green });
            Set(sign, "railwayLight", light);
            cars = new FairytaleRideTrain[xs.Length];
            for (int i = 0; i < xs.Length; i++)
            {
                FairytaleRideTrain car = cars[i] = scene.Area<FairytaleRideTrain>("Car" + i, xs[i], 0f, null, 4f, 3f);
                DPDrag2D drag = car.gameObject.AddComponent<DPDrag2D>();
                // Cars keep their y while dragged, which is why every car stays at y 0.
                drag.Settings.keepY = true;
                Set(car, "drag2D", drag, "slotId", i);
                // The chain object is added before the wheel, so it is child 0 and the wheel child
                // 1.
                Set(car, "chainObject", scene.Add("Chain", 0, 0, car.transform), "railwaySign", sign);
                scene.Add<FairytaleRideTrainWheel>("Wheel", xs[i], -1f, car.transform);
            }
            // littleTains lists the cars in xs order.
            Set(track, "littleTains", cars);
        }

        /// <summary>Adds T with a 2 x 2 collider and a receiver or tap checker R in its field.</summary>
        private T Touchable<T, R>(string name, string field) where T : Component where R : Component
        {
            var target = scene.Area<T>(name);
            return Set(target, field, target.gameObject.AddComponent<R>());
        }

        /// <summary>Drags the car at fromX slowly to toX (and toY), holds it still and lets go: no coast.</summary>
        private void DragCar(float fromX, float toX, float toY = 0)
        {
            // Thirty steps make a slow move, and the 0.3 s still hold lets the car settle before
            // release.
            scene.Hold(V(fromX, 0), V(toX, toY), 30);
            scene.Wait(0.3f);
            EngineHost.LiftFinger(0);
            scene.Wait(1f);
        }

        private static string Shown(Component c)
        {
            // Returns the name of the vector graphic now set on the renderer, which identifies the
            // frame shown.
            return c.GetComponent<SVGRenderer>().vectorGraphics.name;
        }

        private static float Angle(Transform t)
        {
            // eulerAngles.z lies in [0, 360). DeltaAngle maps it to a signed angle, so 355 reads
            // as -5 and the swing ratios keep their sign.
            return Mathf.DeltaAngle(0f, t.eulerAngles.z);
        }
    }
}
