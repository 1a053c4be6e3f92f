/*
 * Tests for mall and street props, the loading screen's pet animation and the start-scene animals.
 * Each test creates its own TownScene, wires private fields by name with Set, and then drives the
 * props with drags, holds, taps, direct calls and timed waits. The helpers build empty cups and
 * sticks with tip slots. Peak steps frames and tracks an item's height until the item is
 * destroyed. The asserts check effects, frame indexes, liquid colour and fill, item positions,
 * collider states, owning areas and sound names.
 */
using System;
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Town.Tests.TownScene;
using Object = UnityEngine.Object;

namespace Town.Tests
{
    /// <summary>
    /// The mall and street machines, the loading screen's pet and the start-scene animal.
    /// </summary>
    public class MallStreetAndLoaderTests
    {
        [Fact]
        public void SinkWaterFillsCupsInAndUnderItAndRefusesAnimals()
        {
            var s = new TownScene();
            var sink = s.Area<ActionAreaSink>("Sink", 3, 0);
            var water = s.Add<EffectController>("Water", 3, 1, sink.transform);
            var tap = s.Add<SVGFrameAnimator>("Tap", 3, 1, sink.transform);
            // Whatever is filled here takes on blue.
            Set(sink, "water", water, "waterSwitch", tap, "liquidColor", Color.blue);
            ItemDrinkable cup = Cup(s, "Cup", -3, 0), glass = Cup(s, "Glass", -3, -3);
            var fox = s.Item<ItemWildAnimal>("Fox", 0, 3);
            s.Start();

            // The sink refuses the wild fox, leaving it with no area, and accepts the cup.
            s.Drag(V(0, 3), V(3, -0.8f));
            s.Drag(V(-3, 0), V(3, 0));
            Assert.True(fox.CurrentArea == null && cup.CurrentArea == sink);
            // While the water is off, the cup's liquid stays hidden.
            Assert.False(Liquid(cup).gameObject.activeSelf);

            sink.Toggle();
            // With the water on, the glass is held over the sink at (3, 0.5) and then released
            // there.
            s.Hold(V(-3, -3), V(3, 0.5f), 5);
            s.Wait(0.2f);
            s.Lift();
            Assert.True(water.isPlaying() && tap.frameIndex == 1);
            // The time the water is switched off, used to check when the tap sound ended.
            float off = Time.time;
            sink.Toggle();
            s.Wait(1.2f);
            Assert.False(water.isPlaying() || tap.frameIndex == 1);
            SoundPlayer.Sound sound = Assert.Single(s.Manager.SoundPlayer.Records);
            Assert.Equal("Tap", sound.Name);
            // The single "Tap" sound ends 0.5 s after the switch-off.
            Assert.Equal(off + 0.5f, sound.EndTime, 3);
            // Both the cup in the sink and the glass held under the water are full and blue.
            AssertFull(cup, Color.blue);
            AssertFull(glass, Color.blue);
        }

        [Fact]
        public void SodaMachineFillsACupHalfASecondAfterItIsPutIn()
        {
            var s = new TownScene();
            var soda = s.Area<MallFloor3SodaMachineArea>("Soda", 3, 0);
            var flow = s.Add<EffectController>("Flow", 3, 1, soda.transform);
            Set(soda, "flowOutParticle", flow, "fillColor", Color.red);
            ItemDrinkable first = Cup(s, "First", -3, 0), second = Cup(s, "Second", -3, -3);
            s.Start();

            // The first cup is carried into the machine and released there.
            s.Hold(V(-3, 0), V(3, 0), 5);
            s.Lift();
            // After 0.45 s the flow is already running, red, with its sound.
            s.Wait(0.45f);
            Assert.True(flow.isPlaying() && s.Manager.SoundPlayer.IsSoundPlaying("Item_SodaMachine"));
            Assert.Equal(Color.red, flow.ParticleColor);
            // Taken away before the fill: the cup stays empty.
            s.Drag(V(3, 0), V(-3, 0));
            Assert.False(flow.isPlaying() || s.Manager.SoundPlayer.IsSoundPlaying("Item_SodaMachine"));
            // The cup was taken out before it filled, so its liquid height stays 0.
            Assert.Equal(0f, Liquid(first).transform.localScale.y);

            s.Drag(V(-3, -3), V(3, 0));
            // One second after it is put in, the second cup is full and red.
            s.Wait(1f);
            AssertFull(second, Color.red);
            Assert.Equal(new[] { "Item_SodaMachine", "Item_SodaMachine" }, s.Sounds);
        }

        [Fact]
        public void CottonCandyGrowsSmoothlyOnSticksHeldInTheRunningMachine()
        {
            var s = new TownScene();
            var machine = s.Add<CinemaCottonCandyMachine>("Machine");
            Transform m = machine.transform;
            // A child receiver at (-4, 3) acts as the on/off button.
            var button = s.Area<DPRaycastReceiver>("Button", -4, 3, m, 1);
            var drum = s.Add<StreetSVGAnimator>("Drum", 0, 0, m);
            drum.loops = -1;
            ActionAreaAttach bowl = s.Area<ActionAreaAttach>("Bowl", 0, 0, m), pool = s.Area<ActionAreaAttach>("Pool", 4, 3, m);
            var sparks = s.Add<EffectController>("Sparks", 0, 1, m);
            var particle = s.Add<StreeToggleParticle>("Particle", 0, 1, m);
            Set(particle, "effect", sparks);
            SVGRenderer[] left = { s.Add<SVGRenderer>("L", -1, 3, m) }, right = { s.Add<SVGRenderer>("R", 1, 3, m) };
            // Both cotton pieces start in the pool, each with a Fluff child whose scale grows.
            ItemDraggable[] cotton = { s.Add<ItemDraggable>("Cotton", 4, 3, pool.transform), s.Add<ItemDraggable>("Cotton", 4, 3, pool.transform) };
            foreach (ItemDraggable piece in cotton)
            {
                s.Add("Fluff", 4, 3, piece.transform);
            }
            Set(pool, "possessedObjects", new List<SaveableObject>(cotton));
            Set(machine, "button", button, "animator", drum, "animatorRotor", s.Add<StreetSVGAnimator>("Rotor", 0, 0, m),
                "createCandyArea", bowl, "candyAreaCollider", bowl.GetComponent<Collider2D>(), "particle", particle,
                "cottonPool", pool, "boardLight1", left, "boardLight2", right);
            // The sticks are given these item ids, and each has an empty tip slot.
            ItemDraggable stick = Stick(s, "Stick", 20604, -3), other = Stick(s, "Other", 20605, 3);
            s.Start();
            // After 0.55 s, the left board lights are off and the right ones are on.
            s.Wait(0.55f);
            Assert.True(!left[0].enabled && right[0].enabled);

            // Switched off, the bowl takes nothing.
            s.Drag(V(-3, -3), V(0, 0));
            // Both pieces are still in the pool.
            Assert.Equal(2, pool.PossessedObjects.Count);
            s.Tap(V(-4, 3));
            Assert.True(drum.isPlaying && sparks.isPlaying());
            Assert.Equal("Item_CottonCandyMachine", s.Sounds[0]);

            // Holding a stick in the running bowl puts the first cotton piece on the stick's tip
            // slot, which is its first child.
            s.Hold(V(0, 0), V(0.5f, 0), 5);
            Transform fluff = cotton[0].transform.GetChild(0);
            Assert.Same(cotton[0].transform.parent, stick.transform.GetChild(0));
            float last = fluff.localScale.x;
            // Over 70 frames the fluff grows by less than 1.01 / 60 per frame, so it grows
            // smoothly. It ends at full scale.
            for (int i = 0; i < 70; i++)
            {
                EngineHost.Step();
                Assert.True(Mathf.Abs(fluff.localScale.x - last) < 1.01f / 60f);
                last = fluff.localScale.x;
            }
            Assert.Equal(Vector3.one, fluff.localScale);
            s.Lift();
            // The second stick, held just below the bowl, takes the second piece.
            s.Hold(V(3, -3), V(0, -0.5f), 5);
            s.Wait(0.1f);
            s.Lift();
            Assert.Same(cotton[1].transform.parent, other.transform.GetChild(0));

            s.Tap(V(-4, 3));
            // A second tap stops the drum and the sparks and disables the bowl's collider.
            Assert.False(drum.isPlaying || sparks.isPlaying() || bowl.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void LightSwitchSwapsLampsAndEffectsAndDarkensTheSceneWithAClick()
        {
            var s = new TownScene();
            var light = s.Add<MallLight>("Switch");
            GameObject lamp = s.Add("Lamp"), moon = s.Add("Moon");
            var glow = s.Add<EffectController>("Glow");
            var lightController = s.Add<LightController>("Light");
            Set(light, "onList", new List<GameObject> { lamp }, "offList", new List<GameObject> { moon },
                "effectList", new List<EffectController> { glow }, "light", lightController);
            s.Start();
            // After Start, the switch is on: lamp shown, glow playing, moon hidden.
            Assert.True(lamp.activeSelf && glow.isPlaying() && !moon.activeSelf);

            light.Toggle();
            Assert.True(!lamp.activeSelf && !glow.isPlaying() && moon.activeSelf);
            // Turning the light off sets the scene's darkness to 0.18, and turning it on again
            // sets it back to 0.
            Assert.Equal(0.18f, lightController.Darkness, 3);
            light.Toggle();
            Assert.True(lamp.activeSelf && glow.isPlaying() && !moon.activeSelf);
            Assert.Equal(0f, lightController.Darkness, 3);
            Assert.Equal(new[] { "General_Light_Off", "General_Light_On" }, s.Sounds);
        }

        [Fact]
        public void HeldClockSpinsAnHourATurnAndEndsTheTurnAfterRelease()
        {
            var s = new TownScene();
            var clock = s.Area<ClockController>("Clock");
            Transform hour = s.Add("Hour", 0, 0, clock.transform).transform, minute = s.Add("Minute", 0, 0, clock.transform).transform;
            Set(clock, "hourArrow", hour, "minuteArrow", minute);
            // The clock hears touches through its receiver and releases through DPInput's global
            // touch-up.
            clock.gameObject.AddComponent<DPRaycastReceiver>().OnTouch += hit => clock.OnTouch();
            DPInput.Instance.OnTouchUp += touch => clock.OnTouchUp();
            // Read before Start, so the expected angles match the clock's start time.
            DateTime now = DateTime.Now;
            s.Start();
            // Hands turn clockwise, so the angles are negative: 30 degrees per hour and 6 per
            // minute. At 3:20, for example, the hour hand is at 270 and the minute hand at (360 -
            // 120) % 360 = 240.
            float hourAngle = 360 - 30 * (now.Hour % 12), minuteAngle = (360 - 6 * now.Minute) % 360;
            Assert.Equal(0f, Mathf.DeltaAngle(hour.localEulerAngles.z, hourAngle), 2);
            Assert.Equal(0f, Mathf.DeltaAngle(minute.localEulerAngles.z, minuteAngle), 2);

            // Held from a quarter to (not the wall clock's minute) into a second turn; a tap meanwhile is ignored.
            minute.localEulerAngles = new Vector3(0f, 0f, 90f);
            s.Hold(V(0, 0), V(0, 0), 5);
            // 1.5 * 90 / 360 + 0.65 comes to about 1.025 s of holding.
            s.Wait(1.5f * 90 / 360 + 0.65f);
            Assert.InRange(Mathf.DeltaAngle(minute.localEulerAngles.z, 180), -15f, 15f);
            s.Lift();
            // This tap comes after the release and is ignored. Only one "Clock" sound is played.
            s.Tap(V(0, 0));
            s.Wait(2f);
            // After the release, the minute hand finishes its turn at 0. The hour hand is 60
            // degrees on from the start, which is two hours for the two turns started.
            Assert.Equal(0f, Mathf.DeltaAngle(minute.localEulerAngles.z, 0), 2);
            Assert.Equal(0f, Mathf.DeltaAngle(hour.localEulerAngles.z, hourAngle - 60), 2);
            Assert.Equal(new[] { "Clock" }, s.Sounds);
        }

        [Fact]
        public void HouseTrashBinJumpsItemsInShrinksThemAndFlapsItsLid()
        {
            var s = new TownScene();
            var bin = s.Area<StreetHouse1TrashBinArea>("Bin", 3, 0);
            // The lid animator has two frames at 4 frames per second.
            var lid = Set(Animator(s.Add("Lid", 3, 1, bin.transform), 2), "framePerSecond", 4f);
            Set(bin, "animation", lid, "receiver", bin.gameObject.AddComponent<DPRaycastReceiver>(),
                "slotAttachPoint", s.Add("Mouth", 3, 0.5f, bin.transform).transform);
            ItemDraggable peel = s.Item<ItemDraggable>("Peel", -3, 0), can = s.Item<ItemDraggable>("Can", -3, -3);
            s.Start();

            // Two taps on the bin make the lid flap, with a single sound.
            s.Tap(V(3, -0.5f));
            s.Tap(V(3, -0.5f));
            Assert.True(lid.isPlaying);
            Assert.Equal(new[] { "Trashcan" }, s.Sounds);

            s.Hold(V(-3, 0), V(2.5f, -0.5f), 5);
            s.Lift();
            // The dropped peel loses its collider and jumps up past 0.9 within 60 frames.
            Assert.False(peel.GetComponent<Collider2D>().enabled);
            Assert.True(Peak(peel, 60) > 0.9f);
            s.Wait(0.1f);
            // Halfway through, the peel has shrunk to somewhere between 0.31 and 0.99.
            Assert.InRange(peel.transform.localScale.x, 0.31f, 0.99f);
            s.Wait(0.5f);
            // Unity's bool conversion is false once the peel has been destroyed.
            Assert.False(peel);
            s.Drag(V(-3, -3), V(3.5f, 0));
            s.Wait(1f);
            Assert.False(can);
            // One sound for the taps, then one for each item thrown in.
            Assert.Equal(new[] { "Trashcan", "Trashcan", "Trashcan" }, s.Sounds);
        }

        [Fact]
        public void StreetTrashCanLiftsItemsDroppedBelowTheRimOverItFirst()
        {
            var s = new TownScene();
            var bin = s.Area<StreetStreet1TrashCan>("Can", 3, 0);
            // The rim is at y 0.5.
            Set(bin, "topPoint", s.Add("Rim", 3, 0.5f, bin.transform).transform);
            ItemDraggable low = s.Item<ItemDraggable>("Low", -3, 0), high = s.Item<ItemDraggable>("High", -3, 3);
            s.Start();

            // Dropped at y -0.6, below the rim, the item makes no sound at first.
            s.Hold(V(-3, 0), V(3, -0.6f), 5);
            s.Lift();
            Assert.Empty(s.Sounds);
            // Within 20 frames the item rises to y 1, and the sound plays.
            Assert.Equal(1f, Peak(low, 20), 2);
            Assert.Equal(new[] { "Trashcan" }, s.Sounds);
            // After that the item only falls, and then it is destroyed.
            Assert.True(Peak(low, 60) < 1f);
            Assert.False(low);

            // Dropped at 0.8, above the rim, the item plays the sound at once and never goes
            // higher than 0.8.
            s.Hold(V(-3, 3), V(3, 0.8f), 5);
            s.Lift();
            Assert.Equal(new[] { "Trashcan", "Trashcan" }, s.Sounds);
            Assert.True(Peak(high, 60) <= 0.8f);
            Assert.False(high);
        }

        [Fact]
        public void VendingMachineDropsItsFirstStockedItemIntoTheTray()
        {
            var s = new TownScene();
            var vending = s.Area<StreetParkVendingMachineArea>("Vending", 3, 0);
            Transform v = vending.transform;
            var tray = s.Area<ActionAreaAttachSlot>("Tray", 3, -3);
            var cloud = Set(s.Add<EffectController>("Cloud", 3, -2, v), "duration", 2f);
            Transform[] points = { s.Add("P0", 2.5f, 0.5f, v).transform, s.Add("P1", 3.5f, 0.5f, v).transform };
            // Cola starts as the machine's own stock, in slot P0. Juice starts outside.
            ItemDraggable cola = s.Item<ItemDraggable>("Cola", 3, 0, v), juice = s.Item<ItemDraggable>("Juice", -3, 0);
            Set(vending, "duration", 1f, "targetActionArea", tray, "exitPoint", s.Add("Exit", 3, -2, v).transform,
                "positionPoints", points, "cloudEffect", cloud, "possessedObjects", new List<SaveableObject> { cola });
            s.Start();
            Assert.Equal(points[0].position, cola.transform.position);

            // The juice goes into the next free slot, P1, with its collider off.
            s.Drag(V(-3, 0), V(3, -0.5f));
            Assert.Equal(points[1].position, juice.transform.position);
            Assert.False(juice.GetComponent<Collider2D>().enabled);

            // The second call adds no sound.
            vending.DropItem();
            vending.DropItem();
            Assert.True(cloud.isPlaying());
            s.Wait(0.9f);
            // At 0.9 s the cloud has stopped, but the tray is still empty.
            Assert.True(!cloud.isPlaying() && tray.PossessedObjects.Count == 0);
            s.Wait(1f);
            // Within another second the cola is in the tray at (3, -3).
            Assert.Equal(new SaveableObject[] { cola }, tray.PossessedObjects);
            Assert.Equal(V(3, -3), cola.transform.position);
            Assert.Equal(new[] { "VendingMachine" }, s.Sounds);

            // The tray is full: the juice stays the machine's.
            vending.DropItem();
            // The juice stays the machine's, waits at the exit point (3, -2), and has its collider
            // back on.
            s.Wait(1.5f);
            Assert.Same(vending, juice.CurrentArea);
            Assert.Equal(V(3, -2), juice.transform.position);
            Assert.True(juice.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void LoaderShowsARandomPetHeadAndFaceWhileTheSceneSwitches()
        {
            var s = new TownScene();
            var loader = ScriptableObject.CreateInstance<PetsLoaderAnimation>();
            PetSVGs[] pets = { new PetSVGs(), new PetSVGs() };
            for (int i = 0; i < 2; i++)
            {
                // Art names begin with the pet's index, for example "0 Head", "0 Normal" and "0
                // Happy".
                Set(pets[i], "bodyParts", Arts(i + " Head"), "faces", Arts(i + " Normal", i + " Happy"));
            }
            Set(loader, "petsToShow", pets, "rotateClip", new AnimationClip("Rotate", 0.2f));
            // The manager and the park scene's local manager share one loader.
            Set(s.Manager, "loaderAnimation", loader);
            EngineHost.RegisterScene("Park", () => Set(new GameObject("LocalSceneManager").AddComponent<LocalSceneManager>(), "loaderAnimation", loader));
            s.Start();

            var shown = new HashSet<string>();
            for (int i = 0; i < 8; i++)
            {
                TownLoader.SwitchScene("Park", new ItemDraggable[0]);
                // The loader view is found as the only Animation in the scene.
                var view = Object.FindObjectOfType<Animation>();
                SVGRenderer[] shows = view.GetComponentsInChildren<SVGRenderer>();
                string head = shows[0].vectorGraphics.name, face = shows[1].vectorGraphics.name;
                Assert.EndsWith(" Head", head);
                // The face must come from the same pet as the head, so its name starts with the
                // same index.
                Assert.StartsWith(head[0] + " ", face);
                Assert.True(view.IsPlaying("Rotate"));
                shown.Add(head + face);
                // After 0.3 s, which is longer than the 0.2 s clip, the view has been destroyed.
                s.Wait(0.3f);
                Assert.False(view);
            }
            // Two pets with two faces each give four pairs. Eight switches must show more than two
            // of them.
            Assert.True(shown.Count > 2);
        }

        [Fact]
        public void StartSceneAnimalsShowTheirHappyFaceWithTheirAnimationIfAny()
        {
            var s = new TownScene();
            PetsStartSceneAnimal[] animals = { s.Add<PetsStartSceneAnimal>("Cat"), s.Add<PetsStartSceneAnimal>("Dog") };
            // Only the cat gets a happy animation. The dog has none.
            var jump = Clips(animals[0].gameObject, 1f, "Jump");
            Set(animals[0], "happyAnimation", jump);
            foreach (PetsStartSceneAnimal animal in animals)
            {
                var happy = s.Add<SVGRenderer>("Happy", 0, 0, animal.transform);
                // Happy faces start disabled.
                happy.enabled = false;
                Set(animal, "happyFace", happy, "normalFace", s.Add<SVGRenderer>("Normal", 0, 0, animal.transform));
            }
            s.Start();

            foreach (PetsStartSceneAnimal animal in animals)
            {
                animal.ShowHappyFace();
                SVGRenderer[] faces = animal.GetComponentsInChildren<SVGRenderer>();
                // The happy face was added first, so it comes first among the children. It ends up
                // enabled and the normal face disabled.
                Assert.True(faces[0].enabled && !faces[1].enabled);
            }
            Assert.True(jump.IsPlaying("Jump"));
        }

        /// <summary>
        /// An empty cup: its liquid hidden at height 0.
        /// </summary>
        private static ItemDrinkable Cup(TownScene s, string name, float x, float y)
        {
            var cup = s.Item<ItemDrinkable>(name, x, y);
            var liquid = s.Add<SVGRenderer>("Liquid", x, y, cup.transform);
            // The liquid's y scale is its fill: 0 when empty and 1 when full.
            liquid.transform.localScale = new Vector3(1, 0, 1);
            liquid.gameObject.SetActive(false);
            Set(cup, "liquidRender", liquid);
            return cup;
        }

        private static SVGRenderer Liquid(ItemDrinkable cup)
        {
            // Found by the child name given in Cup.
            return cup.transform.Find("Liquid").GetComponent<SVGRenderer>();
        }

        private static void AssertFull(ItemDrinkable cup, Color color)
        {
            Assert.Equal(color, Liquid(cup).color);
            Assert.Equal(1f, Liquid(cup).transform.localScale.y, 3);
        }

        /// <summary>
        /// A stick item with that id and an empty slot on its tip.
        /// </summary>
        private static ItemDraggable Stick(TownScene s, string name, int id, float x)
        {
            var stick = s.Item<ItemDraggable>(name, x, -3);
            Set(stick, "itemId", id);
            // The tip slot is the stick's first child, which is where the cotton lands.
            s.Add<ActionAreaAttachSlot>("Tip", x, -2.5f, stick.transform);
            return stick;
        }

        /// <summary>
        /// The highest the item goes in that many frames (while it exists).
        /// </summary>
        private static float Peak(Component item, int frames)
        {
            // Stays at float.MinValue if the item is already gone.
            float peak = float.MinValue;
            // The height is read before each step, so the first value is the starting height. The
            // loop stops once Unity's bool conversion reports the item destroyed.
            for (int i = 0; i < frames && item; i++)
            {
                peak = Mathf.Max(peak, item.transform.position.y);
                EngineHost.Step();
            }
            return peak;
        }
    }
}
