/*
 * Builds small fairytale-ride scenes in a TownScene, wires each component's serialized fields by
 * name through Set, then drives them with simulated holds, drags, taps and waits and checks which
 * poses are shown, which sounds were recorded and what state objects are in. The giant and
 * beanstalk tests build their scene twice: once to play, and again inside Revisit after a
 * TownLoader scene switch. The second build's assertions therefore read what the saved state
 * restored. The fields giant, cake, stalk and box are reassigned by every build, so after Revisit
 * they always refer to the rebuilt objects. Shown and Pose are shared helpers for reading and
 * building the animator poses.
 */
using System;
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The fairytale ride's giant, beanstalk, goose, clock, fireplace, bookcase and box; the giant's first
    /// meal and the beanstalk's first cut outlast a scene switch.
    /// </summary>
    public class FairytaleRideGiantAndPropsTests
    {
        /// <summary>
        /// Set by BuildGiant and BuildStalk and overwritten by each build; a destroyed Unity object
        /// compares equal to null, which is what the later check on the cake relies on.
        /// </summary>
        private FairytaleRideGiant giant;
        private FairytaleRideBigCake cake;
        private FairytaleRideBeanStalk stalk;
        private FairytaleRideBox box;

        [Fact]
        public void GiantEatsHisFirstMealOnceAndRemembersItThroughASceneSwitch()
        {
            // The cake starts at (-4,-3). Holding it up towards the giant wakes him, and letting
            // it go without feeding plays DonEat before he settles back into Idle.
            TownScene scene = new TownScene();
            BuildGiant(scene);
            scene.Start();
            scene.Wait(1f);
            Assert.Contains("FairyTailRide_Giant_Snore_out", scene.Sounds);
            scene.Hold(V(-4, -3), V(-4, 0));
            Assert.True(Shown("Wake"));
            scene.Lift();
            Assert.True(Shown("DonEat"));
            scene.Wait(1f);
            Assert.True(Shown("Idle"));

            // A cake fed during his first meal (the piece) is just eaten.
            scene.Drag(V(4, -3), V(0, 3));
            // The piece reaches the mouth area at (0,3) and starts the first meal; the cake is
            // then dragged in while Eat is still playing.
            Assert.True(Shown("Eat"));
            scene.Drag(V(-4, 0), V(0, 3));
            Assert.False(cake.gameObject.activeSelf);
            scene.Wait(2f);
            // Shrink and Reveal are each recorded once, even though two things were fed during the
            // meal.
            Assert.Single(scene.Sounds, "FairyTailRide_Giant_Shrink");
            Assert.Single(scene.Sounds, "FairyTailRide_Giant_Reveal");
            Assert.Contains("FairyTailRide_Giant_Eat_Chew", scene.Sounds);
            Assert.True(Shrunk() && cake.IsUnlocked);
            // This covers both the monster held in the hideout and the holder's secret animal,
            // which BuildGiant set hidden.
            Assert.All(UnityEngine.Object.FindObjectsOfType<Animal>(), a => Assert.False(a.IsHidden));

            // The rebuilt giant starts already shrunk, and the freshly built cake is gone, so the
            // first meal has been restored from saved state rather than replayed.
            Revisit(() => BuildGiant(scene));
            Assert.True(Shrunk() && !cake);
        }

        [Fact]
        public void BeanStalkIsCutRegrownAndFliesTheBoxOutOnlyAtItsFirstCut()
        {
            TownScene scene = new TownScene();
            BuildStalk(scene);
            scene.Start();
            // Child indexes follow BuildStalk's add order: 0 Mask, 1 CutStalk, 2 Fly, 3 Grow.
            Transform mask = stalk.transform.GetChild(0), cut = stalk.transform.GetChild(1);
            Material growth = mask.GetComponent<Renderer>().material;
            var grow = stalk.transform.GetChild(3).GetComponent<EffectController>();
            var sounds = scene.Manager.SoundPlayer.Records;

            // The axe, placed at (6,-3), is held over the Cut hover area at (3,0).
            scene.Hold(V(6, -3), V(3, 0));
            scene.Wait(6.5f);
            // During the cut the box rides on the Fly child with its collider off, so it cannot be
            // grabbed mid-flight.
            Assert.True(box.transform.parent == stalk.transform.GetChild(2) && !box.GetComponent<Collider2D>().enabled);
            scene.Wait(1f);
            // A second later the box can be grabbed again, the cut stalk is upright, and the
            // mask's growth is back at 0.
            Assert.True(box.GetComponent<Collider2D>().enabled && cut.localEulerAngles.z == 0f && growth.GetFloat("_Progress") == 0f);
            scene.Lift();

            // A drag let go nearly grown leaves the last bit to the next drag.
            scene.Hold(mask.position, mask.position + Vector3.up);
            // Steps one frame at a time so the drag stops just short of full growth rather than
            // overshooting it inside a Wait.
            while (growth.GetFloat("_Progress") < 0.895f)
            {
                EngineHost.Step();
            }
            // With minPitch 1 and maxPitch 2, the 1.89 threshold sits just under 1 + 0.895 × (2 −
            // 1) = 1.895.
            Assert.True(grow.isPlaying() && sounds.Find(s => s.Name == "FairyTailRide_Beanstalk_Flute").Pitch > 1.89f);
            scene.Lift();
            scene.Hold(mask.position, mask.position + Vector3.up);
            // The new hold finishes the growth at once, and both the grow effect and the latest
            // grow sound have already stopped.
            Assert.Equal(1f, growth.GetFloat("_Progress"));
            Assert.False(grow.isPlaying() || sounds.FindLast(s => s.Name == "FairyTailRide_Beanstalk_Grow").IsPlaying);
            scene.Lift();

            Revisit(() => BuildStalk(scene));
            // (-3,3) is the Fly child's position, so the box is restored where its flight ends.
            // isFirstCut being false keeps it from flying out again.
            Assert.True(box.gameObject.activeSelf && box.transform.position == V(-3, 3));
            Assert.False(((BeanstalkSaveData)stalk.GetSaveData()).isFirstCut);
        }

        [Fact]
        public void GooseWandersHonksAndLaysTheFirstItemFedToItWhenTapped()
        {
            TownScene scene = new TownScene();
            var goose = scene.Add<FairytaleRideGooseItem>("Goose");
            // The ground area is 12 × 6, and the goose wanders over it.
            var ground = scene.Area<FairytaleRideGooseWalkArea>("Ground", 0, 0, null, 12, 6);
            var look = scene.Add("Look", 0, 0, goose.transform).transform;
            var pool = scene.Area<ActionAreaAttach>("Pool", 0, 0, goose.transform);
            // The lay clip lasts 1 s, and the 1.5 s wait after the laying tap covers it.
            var lay = Clips(scene.Add("Lay", -1.5f, 0, goose.transform), 1f, "GooseLayEgg");
            Set(goose, "itemPool", pool, "walkAnimation", scene.Animator("Walk", 12, look),
                "layEggAnimation", scene.Animator("Lay", 12, look), "honkAnimation", scene.Animator("Honk", 12, look), "tapChecker", Touch<DPTapChecker>(goose, 2, 2),
                "areaCollider", ground.GetComponent<Collider2D>(), "gooseAnimation", lay);
            ItemDraggable first = scene.Item<ItemDraggable>("First", -5, -2), second = scene.Item<ItemDraggable>("Second", 5, -2);
            scene.Start();

            scene.Wait(2f);
            Assert.True(Shown("Walk") && goose.transform.position != Vector3.zero);
            // A tap while the pool is empty does not lay.
            scene.Tap(goose.transform.position);
            Assert.DoesNotContain("FairyTailRide_Goose_Laying", scene.Sounds);
            scene.Drag(first.transform.position, goose.transform.position);
            scene.Drag(second.transform.position, goose.transform.position);
            // The pool keeps both fed items, in the order they were fed.
            Assert.Equal(new SaveableObject[] { first, second }, pool.PossessedObjects);

            scene.Tap(goose.transform.position);
            Assert.Contains("FairyTailRide_Goose_Laying", scene.Sounds);
            // The goose's collider is off while it lays, so it cannot be tapped or fed until the
            // clip ends.
            Assert.True(Shown("Lay") && !goose.GetComponent<Collider2D>().enabled);
            scene.Wait(1.5f);
            // Only the first item fed is laid, onto the ground area; the second stays in the pool.
            Assert.Same(ground, first.CurrentArea);
            Assert.Equal(new SaveableObject[] { second }, pool.PossessedObjects);
            Assert.True(first.GetComponent<Collider2D>().enabled && goose.GetComponent<Collider2D>().enabled);
            // After a long wait, the goose has honked at least once on its own.
            scene.Wait(60f);
            Assert.Contains("FairyTailRide_Goose_Honk", scene.Sounds);
        }

        [Fact]
        public void ClockBirdCallsWhenTappedAndOnTheFullHourButNotWhileOut()
        {
            TownScene scene = new TownScene();
            var clock = scene.Add<FairytaleRideClock>("Clock");
            Transform hour = scene.Add("Hour", 0, 0, clock.transform).transform, minute = scene.Add("Minute", 0, 0, clock.transform).transform;
            var rope = Clips(scene.Add("String", 0, 0, clock.transform), 0.5f, "Pull");
            Set(clock, "hourHand", hour, "minuteHand", minute, "stringAnimation", rope,
                "clockBirdOpen", scene.Animator("Open", 12, clock.transform), "clockBirdClose", scene.Animator("Close", 6, clock.transform),
                "birdTap", scene.Area<DPTapChecker>("Bird", 0, 2, clock.transform, 1));
            // TownClock sets the hands to the wall clock on the first frame, then each frame: stopped here,
            // the test turns them.
            clock.enabled = false;
            scene.Start();

            // The first tap opens the bird and pulls the rope. The second tap comes while the bird
            // is out.
            scene.Tap(V(0, 2));
            Assert.True(Shown("Open") && rope.isPlaying);
            scene.Tap(V(0, 2));
            scene.Wait(1f);
            // Only the first call's sounds are counted; the tap made while the bird was out added
            // none.
            Assert.Equal(2, scene.Sounds.Count);
            Assert.False(Shown("Open"));

            // An hour on from the time shown, on the full hour.
            hour.localEulerAngles += new Vector3(0f, 0f, -30f);
            minute.localEulerAngles = Vector3.zero;
            scene.Wait(2f);
            // The full hour adds the same number of sounds as a tap, bringing the count from 2 to
            // 4.
            Assert.Equal(4, scene.Sounds.Count);
        }

        [Fact]
        public void FireplaceTouchPutsOutAndRelightsTheFireButNotMidFade()
        {
            TownScene scene = new TownScene();
            var fire = scene.Add<FairytaleRideFireplace>("Fire");
            Transform flame = scene.Add("Flame", 0, 0, fire.transform).transform;
            SVGRenderer lit = scene.Add<SVGRenderer>("Lit", 0, 0, fire.transform), dark = scene.Add<SVGRenderer>("Dark", 0, 0, fire.transform);
            Set(fire, "drakSVG", new[] { dark }, "lightSVG", new[] { lit }, "fireMold", flame, "touchEvent", Touch<DPRaycastReceiver>(fire, 2, 2));
            scene.Start();
            SoundPlayer sounds = scene.Manager.SoundPlayer;

            // The first tap puts the fire out, so the burning loop stops.
            scene.Tap(Vector3.zero);
            Assert.False(sounds.IsSoundPlaying("General_Fire_Burning"));
            // This second tap comes mid-fade and is ignored: after the fade, no relight sound has
            // played and the flame has shrunk to scale 0.
            scene.Tap(Vector3.zero);
            scene.Wait(1f);
            Assert.DoesNotContain("Mountains_Campfire", scene.Sounds);
            Assert.Equal(0f, flame.localScale.x, 3);

            // A tap after the fade relights the fire, and the lit graphics and flame grow back to
            // full.
            scene.Tap(Vector3.zero);
            Assert.True(scene.Sounds.Contains("Mountains_Campfire") && sounds.IsSoundPlaying("General_Fire_Burning"));
            scene.Wait(1f);
            Assert.Equal(1f, lit.color.a, 1);
            Assert.Equal(1f, flame.localScale.x, 3);
        }

        [Fact]
        public void BookcaseToyAnimatesOnATouchReleasedOverIt()
        {
            TownScene scene = new TownScene();
            var shelf = scene.Add<FairytaleRideBookcase>("Bookcase");
            StreetSVGAnimator toy = scene.Animator("Toy", 12, shelf.transform);
            Set(shelf, "touchEvent", Touch<DPRaycastReceiver>(shelf, 2, 2), "littleToyAnimation", toy);
            scene.Start();

            // The touch starts on the bookcase but is released at (4,0), outside its 2 × 2
            // collider.
            scene.Hold(Vector3.zero, V(4, 0));
            scene.Lift();
            Assert.False(toy.isPlaying);
            scene.Tap(Vector3.zero);
            Assert.True(toy.isPlaying);
        }

        /// <summary>
        /// The closed book and the playing harp first: the giant joins their events at Initialize.
        /// </summary>
        private void BuildGiant(TownScene s)
        {
            var book = s.Add<FairytaleRideSpellBook>("Book", 30, 0);
            var fx = book.gameObject.AddComponent<FairytaleRideSpellBookEffect>();
            // Empty effect and renderer arrays give the book effect nothing to drive.
            Set(fx, "effects", new EffectController[0], "effectRenderer", new SVGRenderer[0]);
            StreetSVGAnimator read = s.Animator("Read", 6, book.transform);
            // The single read animator serves both the open and the read animation.
            Set(book, "bookLoopEffect", fx, "canFlyArea", new ActionAreaAttach[0], "touchEvent", book.gameObject.AddComponent<DPTapChecker>(),
                "drag2D", book.gameObject.AddComponent<DPDrag2D>(), "openBookAnimation", read, "readBookAnimation", read);
            var harp = s.Add<FairytaleRideHarp>("Harp", -30, 0);
            Set(harp, "playAnimation", new StreetSVGAnimator[0], "receiver", harp.gameObject.AddComponent<DPRaycastReceiver>());
            Set(s.Add<PetsMusicPlayer>("Music"), "sceneMusic", "Ride", "harpMusic", "Harp");
            giant = s.Add<FairytaleRideGiant>("Giant");
            Transform body = s.Add("Body", 0, 0, giant.transform).transform;
            GameObject area = s.Add("Area", 0, 0, giant.transform);
            // Area starts inactive, and Shrunk expects it active once the body is hidden.
            area.SetActive(false);
            var hideout = s.Area<ActionAreaAttachSlot>("Hideout", 6, 2, giant.transform, 1);
            Animal monster = s.Add<Animal>("Monster", 6, 2, hideout.transform), secret = s.Add<Animal>("Secret", -6, 2);
            // Both animals start hidden so the test can check that the giant's meal reveals them.
            monster.IsHidden = secret.IsHidden = true;
            // The hideout starts holding the monster, so there is something to drop at the Fall
            // point.
            Set(hideout, "possessedObjects", new List<SaveableObject> { monster });
            var holder = s.Add<SecretAnimalHolder>("Holder", -6, -2);
            Set(holder, "animal", secret);
            var idle = Pose(s, "Idle", 12, body, typeof(FairytaleRideGiantIdleAnimation));
            Set(idle, "snoreInFrameIndex", 3, "snoreOutFrameIndex", 9);
            idle.GetComponent<StreetSVGAnimator>().loops = -1;
            // The giant's meal uses a 48-frame Eat pose of the eat-animation type, and the
            // monster-appear effect lasts 1 s.
            Set(giant, "bodyIdleAnimation", s.Animator("Breath", 12, body), "idleAnimation", idle, "tapAnimation", Pose(s, "Tap", 6, body),
                "wakeUpAnimation", Pose(s, "Wake", 6, body), "donEatAnimation", Pose(s, "DonEat", 6, body),
                "firstEatAnimation", Pose(s, "Eat", 48, body, typeof(FairytaleRideGiantEatAnimation)), "secondEatAnimation", Pose(s, "Eat2", 12, body),
                "giantArea", area, "tapChecker", Touch<DPTapChecker>(body, 4, 4), "spellBook", book, "harp", harp,
                "mouthArea", s.Area<FairytaleRideGiantMouthArea>("Mouth", 0, 3, body), "hideMonsterArea", hideout,
                "giantRoot", body.gameObject, "hideMonsterFallPoint", s.Add("Fall", 6, -2).transform,
                "appearMonterEffect", Set(s.Add<EffectController>("Shrink"), "duration", 1f), "animalHolder", holder);
            // The cake and piece positions match the drag starts used in the giant test.
            cake = s.Item<FairytaleRideBigCake>("Cake", -4, -3);
            s.Item<FairytaleRideBigCakePiece>("Piece", 4, -3);
        }

        private bool Shrunk()
        {
            // Child 0 is Body and child 1 is Area, by BuildGiant's add order; shrunk means the
            // body is off and the area is on.
            return !giant.transform.GetChild(0).gameObject.activeSelf && giant.transform.GetChild(1).gameObject.activeSelf;
        }

        private void BuildStalk(TownScene s)
        {
            // The box is added at the top level, not under the stalk, and starts inactive until
            // the first cut flies it out.
            Transform t = (stalk = s.Add<FairytaleRideBeanStalk>("Stalk")).transform;
            var mask = s.Add<Renderer>("Mask", 0, 2, t);
            var cut = s.Add<SVGRenderer>("CutStalk", 0, 0, t);
            var fly = Clips(s.Add("Fly", -3, 3, t), 1f, "TreasureBoxAppear");
            box = s.Area<FairytaleRideBox>("Box", -3, 0, null, 1);
            box.gameObject.AddComponent<SVGRenderer>();
            box.gameObject.SetActive(false);
            // The pitch range 1–2 is what the flute-pitch assertion is measured against; the cut
            // effect lasts 1 s.
            Set(stalk, "beanstalkMask", mask, "maskDrag", mask.gameObject.AddComponent<DPDrag2D>(), "growEffect", s.Add<EffectController>("Grow", 0, 0, t),
                "dragCollider", Collider(mask, 2, 4), "cutHover", s.Area<ActionAreaAttachHover>("Cut", 3, 0, t),
                "cutBeanStalk", cut.transform, "cutBeanStalkSVG", new[] { cut }, "minPitch", 1f, "maxPitch", 2f,
                "cutEffect", Set(s.Add<EffectController>("Chop", 0, 0, t), "duration", 1f), "treasureBoxAnimation", fly, "treasureBox", box);
            s.Item<FairytaleRideGiantAxeItem>("Axe", 6, -3);
        }

        /// <summary>
        /// Leaves the scene through TownLoader and enters it again, built anew by build.
        /// </summary>
        private static void Revisit(Action build)
        {
            // The registered setup adds a camera and manager before the build, so the rebuilt
            // components find them on their first frame.
            EngineHost.RegisterScene("Test", () =>
            {
                AddCameraAndManager();
                build();
            });
            // No items are carried across the switch, and one step runs the new scene's first
            // frame.
            TownLoader.SwitchScene("Test", new ItemDraggable[0]);
            EngineHost.Step();
        }

        private static bool Shown(string anim)
        {
            // Finds the animator by its object name; an enabled renderer means that pose is the
            // one on screen, so names such as Eat and Eat2 must stay distinct.
            return Find<StreetSVGAnimator>(anim).SvgRender.enabled;
        }

        private static Component Pose(TownScene s, string name, int frames, Transform parent, Type type = null)
        {
            StreetSVGAnimator anim = s.Animator(name, frames, parent);
            // With no type given, the default is the plain giant animation. The single animator
            // serves as both its first and last animation, with an empty list in between.
            return Set(anim.gameObject.AddComponent(type ?? typeof(FairytaleRideGiantAnimation)),
                "firstAnimation", anim, "lastAnimation", anim, "animations", new StreetSVGAnimator[0]);
        }
    }
}
