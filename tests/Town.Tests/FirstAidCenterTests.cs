/*
 * Tests for the first aid center's props. Each test builds the props in a TownScene, fills their
 * private fields by name with Set, and then drives them with drags, taps, presses and waits. It
 * then checks positions, active flags, chosen art and the names of the sounds played. Every test
 * adds and wires its objects before calling s.Start() and only moves fingers after that. The Bed
 * and Clinic helpers also fill the fields head, footOpened and the static bottle, which later
 * asserts read back.
 */
using System;
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The first aid center's props, driven by fingers and frame steps from the scene's start.
    /// </summary>
    public class FirstAidCenterTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// scene and an empty sound list.
        /// </summary>
        private readonly TownScene s = new TownScene();
        /// <summary>
        /// Static because Clinic is a static scene builder that runs on every load of that scene.
        /// Each load overwrites this with the newest bottle, so asserts read the bottle that is
        /// currently loaded.
        /// </summary>
        private static Transform bottle;
        /// <summary>
        /// Filled by Bed(). The lift bed test compares its frames to the renderer's art to see the
        /// head hint animation.
        /// </summary>
        private StreetSVGAnimator head;
        /// <summary>
        /// Filled by Bed(). The lift bed test checks that it becomes active once the foot section
        /// has opened.
        /// </summary>
        private GameObject footOpened;

        [Fact]
        public void CTMachinePrintsThePatientsFilmAndABlankOneForAToy()
        {
            // The printer only works while a patient sits on this stand at (-3, 0).
            var stand = s.Area<ActionAreaAttachSlot>("Stand", -3, 0);
            var ct = s.Area<FirstAidCenterCTMachinePrinter>("Printer", 4, 0);
            GameObject screen = s.Add("ScreenOn"), light = s.Add("ButtonOn"), notice = s.Add("RedNotice");
            var petScreen = s.Add<StreetSVGAnimator>("PetScreen");
            Set(ct, "standArea", stand, "screenON", screen, "buttonOn", light, "redNotice", notice, "line", s.Add("Line").transform,
                "lineStartPoint", s.Add("LineStart", 0, 1).transform, "lineEndPoint", s.Add("LineEnd", 0, -1).transform,
                "printStartPoint", ct.transform, "printEndPoint", s.Add("PrintEnd", 4, -2.5f).transform, "petAnimator", petScreen,
                "animalAnimator", s.Add<StreetSVGAnimator>("AnimalScreen"), "failEffect", s.Add<EffectController>("Fail"));
            // Taps inside the button at (0, 3) go to ct.OnTouch.
            s.Button(0, 3, ct.OnTouch);
            // Films are compared to these assets by reference and indexed by FilmType, so the
            // array must hold an entry for each film type used.
            SVGAsset[] arts = Arts(9);
            SVGRenderer[] films = new SVGRenderer[2];
            // Two blank films: the first is for the dragon's print and the second for the toy's.
            for (int i = 0; i < 2; i++)
            {
                var film = s.Item<FirstAidCenterCTFilm>("Film", 2 * i, -3);
                Set(film, "filmRender", films[i] = film.GetComponent<SVGRenderer>(), "filmArts", arts);
            }
            Pet("Dragon", -6, -3, ItemPetType.Dragon);
            s.Item<ItemDraggable>("Toy", -6, 3);
            s.Start();

            // Both films are dropped onto the printer at (4, 0), which stocks them. Until
            // printing, the first stays hidden.
            s.Drag(V(0, -3), V(4, 0));
            s.Drag(V(2, -3), V(4, 0));
            Assert.False(films[0].enabled);
            // A tap with nobody on the stand must play no sound at all.
            s.Tap(V(0, 3));
            Assert.Empty(s.Sounds);
            // Putting the dragon pet on the stand turns on the screen and the pet screen.
            s.Drag(V(-6, -3), V(-3, 0));
            Assert.True(screen.activeSelf && petScreen.gameObject.activeSelf);
            s.Tap(V(0, 3));
            Assert.True(light.activeSelf);
            // One second is enough for a print. The first film then shows the dragon art, slides
            // down to y -2.5, and the button light goes out.
            s.Wait(1f);
            Assert.Same(arts[(int)FilmType.Dragon], films[0].vectorGraphics);
            Assert.True(films[0].enabled);
            Assert.Equal(-2.5f, films[0].transform.position.y, 2);
            Assert.False(light.activeSelf);

            // Taking the patient off the stand turns the screen off.
            s.Drag(V(-3, 0), V(-6, -3));
            Assert.False(screen.activeSelf);
            // The toy is a plain draggable, not a pet or an animal, so its print uses the None art
            // on the second film.
            s.Drag(V(-6, 3), V(-3, 0));
            s.Tap(V(0, 3));
            s.Wait(1f);
            Assert.Same(arts[(int)FilmType.None], films[1].vectorGraphics);
            // No blank films are left, so this tap shows the red notice. After another second the
            // notice is hidden again.
            s.Tap(V(0, 3));
            Assert.True(notice.activeSelf);
            s.Wait(1f);
            Assert.False(notice.activeSelf);
            // Only sounds with the CT machine prefix are kept, with the prefix removed, in the
            // order they were played over the whole run.
            Assert.Equal(new[] { "Running_Loop", "On", "Off", "On" }, s.SoundsWithout("FirstAidCenter_CTMachine_"));
        }

        [Fact]
        public void ScreenShowsTheBedsPatientAndPausesWhenItLeaves()
        {
            // The lift bed sits at the origin and holds its patient, and the screen watches it.
            FirstAidCenterLiftBed bed = Bed();
            var monitor = s.Add<FirstAidCenterScreen>("Monitor", 0, 4);
            GameObject animalPic = s.Add("AnimalPic"), petPic = s.Add("PetPic");
            Transform circle = s.Add("Circle").transform;
            // A three-frame animator with loops set to -1 never ends by itself. isPlaying can only
            // turn false if the screen pauses it.
            StreetSVGAnimator blink = Animator(s.Add("Blink", 0, 4), 3);
            blink.loops = -1;
            Set(monitor, "bedSlot", bed, "animalPic", animalPic, "petPic", petPic, "circlePivot", circle, "animatorList", new List<StreetSVGAnimator> { blink });
            s.Item<Animal>("Cat", -6, -3);
            Pet("Pet", 6, -3, ItemPetType.Bird);
            s.Start();

            // An animal patient shows the animal picture, not the pet one, and starts the blink
            // animation.
            s.Drag(V(-6, -3), V(0, 0));
            Assert.True(animalPic.activeSelf && !petPic.activeSelf && blink.isPlaying);
            // The patient is picked up at (0, 1), where it rests on the bed, and carried off. Both
            // pictures hide and the blink stops.
            s.Drag(V(0, 1), V(-6, -3));
            Assert.False(animalPic.activeSelf || petPic.activeSelf || blink.isPlaying);
            // The circle's angle must stay frozen for the half second while the bed is empty.
            float angle = circle.localEulerAngles.z;
            s.Wait(0.5f);
            Assert.Equal(angle, circle.localEulerAngles.z);
            // A pet patient switches to the pet picture and makes the circle turn again.
            s.Drag(V(6, -3), V(0, 0));
            Assert.True(petPic.activeSelf && !animalPic.activeSelf && blink.isPlaying);
            Assert.NotEqual(angle, circle.localEulerAngles.z);
        }

        [Fact]
        public void LiftBedHintsTiltsAndLiftsOnTaps()
        {
            FirstAidCenterLiftBed bed = Bed();
            // Three tap buttons stand for the bed's head, foot and body areas.
            s.Button(-3, 3, bed.OnHeadAreaTouch);
            s.Button(3, 3, bed.OnFootAreaTouch);
            s.Button(0, -3, bed.OnBodyAreaTouch);
            var cat = s.Item<Animal>("Cat", -6, -3);
            var blot = s.Item<ItemBlot>("Blot", 6, -3);
            s.Start();

            // A blot lies where it is dropped, and is taken off again.
            s.Drag(V(6, -3), V(1, -0.5f));
            // Near allows small float error in the dropped position.
            Near(V(1, -0.5f), blot.transform.position);
            s.Drag(V(1, -0.5f), V(6, -3));
            // After the blot is taken away, the head animator shows frame 1 at about 0.6 s and is
            // back on frame 0 half a second later.
            s.Wait(0.6f);
            Assert.Same(head.Frames[1], head.SvgRender.vectorGraphics);
            s.Wait(0.5f);
            Assert.Same(head.Frames[0], head.SvgRender.vectorGraphics);
            s.Drag(V(-6, -3), V(0, 0));
            // The cat rests at local (0, 1) under its new parent on the bed.
            Assert.Equal(V(0, 1), cat.transform.localPosition);
            // Two head taps come before the foot tap. Three taps and then the body tap give the
            // sound list checked at the end.
            s.Tap(V(-3, 3));
            s.Tap(V(-3, 3));
            s.Tap(V(3, 3));
            s.Wait(1f);
            // The cat's parent has turned to 16 degrees, and the foot tap area has switched to its
            // opened object.
            Assert.Equal(16f, cat.transform.parent.localEulerAngles.z, 2);
            Assert.True(footOpened.activeSelf);
            // A body tap lifts the bed from the origin to its up point at y 2.
            s.Tap(V(0, -3));
            s.Wait(1f);
            Assert.Equal(2f, bed.transform.position.y, 2);
            // Only the bed's sounds are kept, with the prefix removed. The list has three entries
            // for four taps.
            Assert.Equal(new[] { "Head_Transform_Up", "Head_Transform_Down", "Transform_Up" }, s.SoundsWithout("FirstAidCenter_Bed_"));
        }

        [Fact]
        public void LiftChairLowersThenRisesOnTaps()
        {
            var chair = s.Area<FirstAidCenterLiftChairSlot>("Chair", 0, 2);
            // The chair travels between y 2 and y -1.
            Set(chair, "upPoint", s.Add("Up", 0, 2).transform, "downPoint", s.Add("Down", 0, -1).transform);
            s.Button(3, 3, chair.OnTouch);
            var cat = s.Item<Animal>("Cat", -4, -3);
            s.Start();

            // The cat is dropped on the seat at (0, 2) and stays 0.5 above the chair from then on.
            s.Drag(V(-4, -3), V(0, 2));
            // After two taps and a second, the chair is at its down point. The cat follows it: -1
            // + 0.5 = -0.5.
            s.Tap(V(3, 3));
            s.Tap(V(3, 3));
            s.Wait(1f);
            Assert.Equal(-1f, chair.transform.position.y, 2);
            Assert.Equal(-0.5f, cat.transform.position.y, 2);
            // A third tap sends the chair back up to y 2. Only two OfficeChair sounds play for the
            // three taps.
            s.Tap(V(3, 3));
            s.Wait(1f);
            Assert.Equal(2f, chair.transform.position.y, 2);
            Assert.Equal(new[] { "OfficeChair", "OfficeChair" }, s.Sounds);
        }

        [Fact]
        public void ScaleShowsTheWeightOfThePatientAndWhatItHolds()
        {
            var scale = s.Area<FirstAidCenterWeightingMachineSlot>("Scale", 0, 0);
            Transform pointer = s.Add("Pointer", 0, 2).transform;
            // The pointer's z angle is read as the dial.
            Set(scale, "pointer", pointer);
            Animal bear = Animal("Bear", -5, 0);
            // The box is given the big item size.
            Set(s.Item<ItemDraggable>("Box", -5, -3), "size", ItemDraggableSize.ItemBig);
            var cup = s.Item<ItemDraggable>("Cup", 5, -3);
            s.Start();

            // The box goes into the bear's left hand area at (x - 1, y) = (-6, 0), so the bear
            // carries it.
            s.Drag(V(-5, -3), V(-6, 0));
            // The bear and its box on the scale push it down to -0.4 and turn the pointer to 289
            // degrees.
            s.Drag(V(-5, 0), V(0, 0));
            Assert.Equal(-0.4f, scale.transform.position.y, 2);
            Assert.Equal(289f, pointer.localEulerAngles.z, 1);
            // A cup dropped while the scale is occupied is not accepted and has no area.
            s.Drag(V(5, -3), V(0, -0.8f));
            Assert.Null(cup.CurrentArea);
            // Lifting the bear off at (0, 0.1) brings the scale back to 0 and the pointer to 70
            // degrees.
            s.Drag(V(0, 0.1f), V(-5, 3));
            Assert.Equal(0f, scale.transform.position.y, 2);
            Assert.Equal(70f, pointer.localEulerAngles.z, 1);
            // The cup is picked up where it fell and now goes onto the empty scale: -0.1 and 37.5
            // degrees.
            s.Drag(V(0, -0.8f), V(0, 0));
            Assert.Equal(-0.1f, scale.transform.position.y, 2);
            Assert.Equal(37.5f, pointer.localEulerAngles.z, 1);
        }

        [Fact]
        public void PoolSinksAnimalsFloatsLightItemsAndCleansMud()
        {
            var pool = s.Area<FirstAidCenterSwimmingPoolArea>("Pool", 0, 0, null, 6);
            // Floating items settle near the surface at y 2, and sinking ones go to the bottom at
            // y -2.
            Set(pool, "floatingPoint", s.Add("Surface", 0, 2).transform, "bottomPoint", s.Add("Bottom", 0, -2).transform);
            Animal bear = Animal("Bear", -6, 2);
            var box = s.Item<ItemDraggable>("Box", -6, -2);
            Set(box, "size", ItemDraggableSize.ItemBig);
            var duck = s.Item<ItemDraggable>("Duck", 6, 2);
            var stone = s.Item<ItemDraggable>("Stone", 6, -2);
            // Only the stone is set to be denser than water. The duck keeps the default density.
            Set(stone, "density", ItemDraggableDensity.HigherThanWater);
            s.Start();

            // The box is put into the bear's left hand at (-7, 2), so it goes into the pool with
            // the bear.
            s.Drag(V(-6, -2), V(-7, 2));
            // The bear sinks to the bottom, and its Mud child is hidden. The box does not stay in
            // the bear's hand but ends up in the pool itself.
            s.Drag(V(-6, 2), V(-1, 0));
            Assert.Equal(-2f, bear.transform.position.y, 2);
            Assert.False(bear.transform.Find("Mud").gameObject.activeSelf);
            Assert.Same(pool, box.CurrentArea);
            // The box floats at y 1.7. Pushing it down to the bottom keeps it in the pool.
            s.Drag(V(-2, 1.7f), V(-2, -2));
            Assert.Same(pool, box.CurrentArea);
            s.Drag(V(6, 2), V(2, 0));
            s.Drag(V(6, -2), V(1, 1));
            // The stone goes straight to the bottom.
            Assert.Equal(-2f, stone.transform.position.y, 2);
            s.Wait(0.5f);
            // The duck eases up and, after half a second, floats just under the surface at y 2.
            Assert.InRange(duck.transform.position.y, 1.6f, 1.69f);
            // Five splashes are expected for these four drops into the pool.
            Assert.Equal(5, s.Sounds.FindAll(n => n == "General_Water_Splash").Count);
        }

        [Fact]
        public void BottleSnapsToTheNearestHookAndKeepsIt()
        {
            // The test scene is started first, and then the two scenes are registered so that
            // SceneManager can build them by name.
            s.Start();
            EngineHost.RegisterScene("Clinic", Clinic);
            EngineHost.RegisterScene("Street", () => AddCameraAndManager());
            SceneManager.LoadScene("Clinic");
            // One step finishes loading the clinic, which also resets bottle.
            EngineHost.Step();

            // The bottle is dropped at (2, 0). That point is about 2.24 from the right hook (3, 2)
            // and about 5.39 from the left hook (-3, 2), so it snaps to the right hook.
            s.Drag(V(-3, 2), V(2, 0));
            Assert.Equal(V(3, 2), bottle.position);
            Assert.Equal(new[] { "DropItem" }, s.Sounds);
            // Going to the street and back rebuilds the clinic with the bottle on the left hook.
            // The rebuilt bottle must come back on the right hook, and without the drop sound.
            TownLoader.SwitchScene("Street", new ItemDraggable[0]);
            EngineHost.Step();
            TownLoader.SwitchScene("Clinic", new ItemDraggable[0]);
            EngineHost.Step();
            Assert.Equal(V(3, 2), bottle.position);
            Assert.Empty(s.Sounds);
        }

        [Fact]
        public void DripHeadDripsUntilItsPatientLeaves()
        {
            var head = s.Add<FirstAidCenterTransfuseBottleHead>("Head", 0, 3);
            // The release is forwarded with the hit's touch, because OnRelease takes the touch and
            // not the hit.
            Wire(head, head.OnTouch).OnTouchAndRelease += hit => head.OnRelease(hit.touch);
            // The drip effect is a child of the head, so it moves with it.
            var drip = s.Add<EffectController>("Drip", 0, 3, head.transform);
            Set(head, "effect", drip, "bottle", s.Add<DPDrag2D>("Bottle", 0, 5));
            foreach (float x in new[] { -3f, 3f })
            {
                // Each arm area is a child of its patient, so moving a patient also moves its arm.
                s.Area<ActionAreaForTreatment>("Arm", x, -1, s.Item<Animal>("Patient", x, -2).transform, 1);
            }
            s.Start();

            // Dropping the head on the left arm starts the drip.
            s.Drag(V(0, 3), V(-3, -1));
            Assert.True(drip.gameObject.activeSelf && drip.isPlaying());
            // Dropped at (3, -0.8), the head snaps onto the right arm's centre at (3, -1).
            s.Drag(V(-3, -1), V(3, -0.8f));
            Assert.Equal(V(3, -1), head.transform.position);
            // Moving the other patient away leaves the drip running.
            s.Drag(V(-3, -2), V(-5, -4));
            Assert.True(drip.isPlaying());
            // Moving the patient the head is attached to stops and hides the drip.
            s.Drag(V(3, -2), V(5, -4));
            Assert.False(drip.gameObject.activeSelf || drip.isPlaying());
            // Dropped away from any arm, the head goes back to its rest at (0, 3).
            s.Drag(V(3, -1), V(0, 0));
            Assert.Equal(V(0, 3), head.transform.position);
        }

        [Fact]
        public void FishBonesReleaseTheHiddenItemWhenAllAreIn()
        {
            var frame = s.Add<FirstAidCenterFishBonesFrame>("Frame", 0, 2);
            var hidden = s.Area<ActionAreaAttach>("Hidden", 0, 4, frame.transform);
            var jumpOut = s.Area<ActionAreaAttach>("Floor", 4, -2);
            var slots = new List<ActionAreaAttachSlot> { s.Area<ActionAreaAttachSlot>("Slot", -2, 1, frame.transform), s.Area<ActionAreaAttachSlot>("Slot", 1, 1, frame.transform) };
            var effect = Set(s.Add<EffectController>("Sparkle"), "duration", 2f);
            Set(frame, "hiddenArea", hidden, "jumpOutArea", jumpOut, "boneSlots", slots, "effect", effect, "jumpOutPoint", jumpOut.transform);
            var fish = s.Item<ItemDraggable>("Fish", 0, 4);
            // The fish starts inside the hidden area.
            Set(hidden, "possessedObjects", new List<SaveableObject> { fish });
            Set(slots[0], "possessedObjects", new List<SaveableObject> { s.Item<ItemDraggable>("Bone1", -4, -3) });
            s.Item<ItemDraggable>("Bone2", 2, -3);
            s.Start();

            Assert.False(slots[0].IsSlotTaken());
            s.Drag(V(-4, -3), V(-2, 1));
            Assert.False(effect.isPlaying());
            // The second bone fills the last slot. The sparkle starts, and the fish is moved to
            // the floor area at (4, -2) with its collider on again.
            s.Drag(V(2, -3), V(1, 1));
            Assert.True(effect.isPlaying());
            s.Wait(0.5f);
            // The Done sound comes between the two Insert sounds, so the last insert's sound plays
            // after the puzzle has finished.
            Assert.Equal(new[] { "Playground_Puzzle_Insert", "Playground_Puzzle_Done", "Playground_Puzzle_Insert" }, s.Sounds);
            Assert.Same(jumpOut, fish.CurrentArea);
            Assert.Equal(V(4, -2), fish.transform.position);
            Assert.True(fish.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void LampLightTogglesOnQuickTapsOnly()
        {
            var lamp = s.Add<FirstAidCenterAstralLampLightToggle>("Lamp", 0, 2);
            // Touch and release both reach the lamp through its receiver.
            Wire(lamp, hit => lamp.OnTouch()).OnTouchAndRelease += hit => lamp.OnRelease();
            GameObject light = s.Add("Light");
            // The light starts off, so the first tap must turn it on.
            light.SetActive(false);
            Set(lamp, "lightOn", light);
            s.Start();

            s.Tap(V(0, 2));
            Assert.True(light.activeSelf);
            // A press held for half a second and then lifted must not toggle the light.
            s.Press(V(0, 2));
            s.Wait(0.5f);
            EngineHost.LiftFinger(0);
            s.Wait(0.1f);
            Assert.True(light.activeSelf);
            s.Tap(V(0, 2));
            Assert.False(light.activeSelf);
            // The long press adds no sound.
            Assert.Equal(new[] { "General_Light_On", "General_Light_Off" }, s.Sounds);
        }

        [Fact]
        public void LampArmBendsAndSwingsTowardTheFinger()
        {
            // The arm is a chain: top at (0, 4), middle at (0, 2) under top, and the light at (0,
            // 0) under middle.
            Transform top = s.Add("Top", 0, 4).transform, middle = s.Add("Middle", 0, 2, top).transform, lamp = s.Add("Light", 0, 0, middle).transform;
            middle.localEulerAngles = V(0, 0, 340);
            var arm = s.Add<FirstAidCenterAstralLampMovingController>("Arm", 0, 2);
            // The check points are the middle and light transforms themselves.
            Set(arm, "rotateRoot", top, "topRoot", top, "middleRoot", middle, "lightRoot", lamp, "middleRootCheckPoint", middle,
                "lightRootCheckPoint", lamp, "draggableTarget", Target());
            // Touches come through the arm's receiver. Releases come from DPInput's global
            // touch-up, so a lift anywhere ends the drag.
            Wire(arm, arm.OnTouch);
            DPInput.Instance.OnTouchUp += arm.OnRelease;
            s.Start();

            // Pulling the finger down and right bends the middle joint from 340 to about 341.5–342
            // degrees.
            s.Press(V(0, 2));
            s.Move(V(1.5f, -2));
            s.Wait(0.5f);
            Assert.InRange(middle.localEulerAngles.z, 341.5f, 342f);
            // Moving up and right straightens the middle back to about 340 degrees and swings the
            // top to about 2 degrees.
            s.Move(V(0.5f, 2.5f));
            s.Wait(0.5f);
            Assert.InRange(middle.localEulerAngles.z, 339.5f, 340.5f);
            Assert.InRange(top.eulerAngles.z, 1.5f, 2.5f);
            // The arm sound keeps playing during the drag and is stopped once the finger is
            // lifted.
            Assert.True(s.Manager.SoundPlayer.IsSoundPlaying("FirstAidCenter_AstralLamp_Arm_01"));
            EngineHost.LiftFinger(0);
            EngineHost.Step();
            Assert.False(s.Manager.SoundPlayer.IsSoundPlaying("FirstAidCenter_AstralLamp_Arm_01"));
        }

        [Fact]
        public void LampHeadAimsAtTheFingerWithinFortyDegrees()
        {
            Transform pivot = s.Add("LampHead", 0, 4).transform;
            var shade = s.Add<FirstAidCenterAstralLampRotatingController>("Shade", 0, 2);
            Set(shade, "rotateRoot", pivot, "draggableTarget", Target());
            Wire(shade, shade.OnTouch);
            DPInput.Instance.OnTouchUp += shade.OnRelease;
            s.Start();

            s.Press(V(0, 2));
            // Seen from the pivot at (0, 4), the finger at (2, 0) is at atan(2 / 4) ≈ 26.6
            // degrees. After one second the head has turned most of the way to that angle.
            s.Move(V(2, 0));
            s.Wait(1f);
            float angle = pivot.eulerAngles.z;
            Assert.InRange(angle, 20f, 26.6f);
            // A finger level with the pivot at (4, 4) must leave the head exactly where it was.
            s.Move(V(4, 4));
            s.Wait(0.5f);
            Assert.Equal(angle, pivot.eulerAngles.z);
            EngineHost.LiftFinger(0);
            EngineHost.Step();
            // The shade's sound is played once and is stopped after the lift.
            Assert.Equal(new[] { "FirstAidCenter_AstralLamp_Arm_02" }, s.Sounds);
            Assert.False(s.Manager.SoundPlayer.IsSoundPlaying("FirstAidCenter_AstralLamp_Arm_02"));
        }

        [Fact]
        public void DraggedObjectDrawsInFrontThenGoesBack()
        {
            Transform shelf = s.Add("Shelf").transform, plane = s.Add("FrontPlane").transform;
            // The jar is a draggable under the shelf with a collider of size 1.
            var jar = s.Area<DPDrag2D>("Jar", 2, 0, shelf, 1);
            Set(jar.gameObject.AddComponent<FirstAidCenterDragInFrontPlane>(), "drag2D", jar, "frontPlane", plane);
            s.Start();

            // A tap alone keeps the jar under the shelf.
            s.Tap(V(2, 0));
            Assert.Same(shelf, jar.transform.parent);
            // Once the jar is being dragged, it moves under the front plane and gets a
            // SortingGroup on the layer named "FrontPlan".
            s.Press(V(2, 0));
            s.Move(V(-2, 1));
            Assert.Same(plane, jar.transform.parent);
            Assert.Equal("FrontPlan", jar.GetComponent<SortingGroup>().sortingLayerName);
            // On release, the jar goes back under the shelf, its SortingGroup is removed, and it
            // keeps the x of -2 it was dropped at.
            EngineHost.LiftFinger(0);
            EngineHost.Step();
            Assert.Same(shelf, jar.transform.parent);
            Assert.False(jar.GetComponent<SortingGroup>());
            Assert.Equal(-2f, jar.transform.position.x, 3);
        }

        /// <summary>
        /// A clinic scene: a drip stand whose bottle hangs on the left of two hooks.
        /// </summary>
        private static void Clinic()
        {
            AddCameraAndManager();
            // The bottle is a child of the stand, so the stand owns it.
            FirstAidCenterTransfuseBottle stand = new GameObject("Stand").AddComponent<FirstAidCenterTransfuseBottle>();
            DPDrag2D drag = new GameObject("Bottle").AddComponent<DPDrag2D>();
            Collider(drag, 1, 1);
            // Recorded for the test, which reads it after each load of this scene.
            bottle = drag.transform;
            bottle.SetParent(stand.transform);
            List<Transform> hooks = new List<Transform> { new GameObject("Hook").transform, new GameObject("Hook").transform };
            // The bottle starts on the left hook. The test expects it to keep the right hook after
            // a reload once it has been moved there.
            hooks[0].position = bottle.position = V(-3, 2);
            hooks[1].position = V(3, 2);
            Set(stand, "drag", drag, "pointList", hooks);
        }

        /// <summary>
        /// A lift bed at the origin, its sections lowered.
        /// </summary>
        private FirstAidCenterLiftBed Bed()
        {
            var bed = s.Area<FirstAidCenterLiftBed>("Bed", 0, 0, null, 3);
            Transform mattress = s.Add("Mattress", 0, 0, bed.transform).transform;
            // The head animator is kept in the field for the hint asserts. Both animators have
            // three frames.
            head = Animator(s.Add("Head", -3, 3), 3);
            StreetSVGAnimator foot = Animator(s.Add("Foot", 3, 3), 3);
            head.direction = foot.direction = false;
            // Kept in the field so the test can see that the foot section opened.
            footOpened = s.Add("FootOpened");
            // All three sound points are the bed itself.
            Set(bed, "headAnimator", head, "footAnimator", foot, "itemParent", mattress,
                "slotAttachPoint", s.Add("Spot", 0, 0.5f, mattress).transform, "upPoint", s.Add("Up", 0, 2).transform, "downPoint", bed.transform,
                "footTapAreaClosed", s.Add("FootClosed"), "footTapAreaOpened", footOpened, "headSoundPoint", bed.transform,
                "bodySoundPoint", bed.transform, "footSoundPoint", bed.transform);
            return bed;
        }

        /// <summary>
        /// An adult animal with a hand area on each side and mud on it.
        /// </summary>
        private Animal Animal(string name, float x, float y)
        {
            var animal = s.Item<Animal>(name, x, y);
            // The hands sit one unit to each side of the animal, each with size 0.8. The mud child
            // is named "Mud" so the pool test can find it.
            Set(animal, "size", ItemDraggableSize.Animal, "animalVisual", animal.gameObject.AddComponent<AnimalVisual>(),
                "leftHandArea", s.Area<ActionAreaAnimalHandSlot>("LeftHand", x - 1, y, animal.transform, 0.8f),
                "rightHandArea", s.Area<ActionAreaAnimalHandSlot>("RightHand", x + 1, y, animal.transform, 0.8f), "mudVisual", s.Add("Mud", x, y, animal.transform));
            return animal;
        }

        private ItemPet Pet(string name, float x, float y, ItemPetType type)
        {
            var pet = s.Item<ItemPet>(name, x, y);
            Set(pet, "petVisual", pet.gameObject.AddComponent<ItemPetVisual>());
            Set(pet.PetVisual, "petType", type);
            return pet;
        }

        /// <summary>
        /// The lamp's invisible drag target; the controllers hand the finger to its receiver.
        /// </summary>
        private FirstAidCenterDraggableTarget Target()
        {
            var drag = s.Add<DPDrag2D>("Target", 0, 2);
            // The drag listens only to its own receiver.
            drag.Settings.raycastReceivers = new[] { drag.GetComponent<DPRaycastReceiver>() };
            return drag.gameObject.AddComponent<FirstAidCenterDraggableTarget>();
        }

        /// <summary>
        /// A receiver (and 1 x 1 collider) wired to the handler as the scene does.
        /// </summary>
        private static DPRaycastReceiver Wire(Component c, Action<DPRaycastHit> touch)
        {
            // Touch adds a receiver with a 1 × 1 collider to the component's object. Tests can add
            // more handlers to the returned receiver.
            DPRaycastReceiver receiver = Touch<DPRaycastReceiver>(c, 1, 1);
            receiver.OnTouch += touch;
            return receiver;
        }
    }
}
