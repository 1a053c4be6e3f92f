/*
 * Tests each egg-hatchery station by building it from bare components in a TownScene and driving
 * it the way a player would: drags, taps and timed waits after scene.Start. Fields are assigned by
 * name through Set, which returns its target, so the builders can nest one call inside another.
 * The helpers supply the shared parts. Station gives every station its glow and, except the colour
 * pool, its guide reference; Guide pads its target list to four; Egg builds a draggable egg with
 * shell, hidden pet, colour renderer and pattern child. Sounds are checked in play order, with the
 * "EnchantedCafe_" ones filtered out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The egg hatchery, each station driven as the player does.
    /// </summary>
    public class PetsHatchTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so every test starts from its own empty
        /// scene.
        /// </summary>
        private readonly TownScene scene = new TownScene();

        [Fact]
        public void FlowerSwallowsEggsAndUnicornsButSpitsOutOthers()
        {
            int recycled = 0;
            // The flower has no parent and sits at (3, 0). The listener counts every item the
            // flower swallows, so the count shows which drops it took.
            Flower(null, 3, 0).AddRecycleListener(() => recycled++);
            var egg = Egg("Egg", -3, 0);
            var ball = scene.Item<ItemDraggable>("Ball", -3, 3);
            var unicorn = scene.Item<ItemPet>("Unicorn", -3, -3);
            Set(unicorn, "petVisual", scene.Add<ItemPetVisual>("Look", 0, 0, unicorn.transform));
            scene.Start();
            // Found by name after Start, because Flower created this effect as a child named after
            // its field.
            var fly = Find<EffectController>("flyEffect");

            // The egg is dropped on the flower. After 2.5 s it should be gone, counted once, and
            // the flight effect should be playing above y = 3.
            scene.Drag(V(-3, 0), V(3, 0));
            scene.Wait(2.5f);
            // `!egg` uses Unity's overloaded bool, which turns false once the object is destroyed.
            Assert.True(!egg && recycled == 1);
            Assert.True(fly.isPlaying() && fly.transform.position.y > 3f);
            Assert.Equal(new[] { "Flower_Open", "Flower_Spit", "Flower_Close" }, scene.SoundsWithout("EnchantedCafe_"));

            // The ball is not an egg or a pet, so it is spat out. Its collider is off while it
            // flies, and it comes to rest at (5, 0).
            scene.Drag(V(-3, 3), V(3, 0));
            Assert.False(ball.GetComponent<Collider2D>().enabled);
            scene.Wait(2f);
            Assert.Equal(V(5, 0), ball.transform.position);
            // The unicorn is an ItemPet, and it is swallowed like the egg, which brings the count
            // to two.
            scene.Drag(V(-3, -3), V(3, 0));
            scene.Wait(1f);
            Assert.True(!unicorn && recycled == 2);
        }

        [Fact]
        public void TreeOffersOneEggAtATimeAndRefillsAfterAGrowingCooldown()
        {
            var tree = scene.Add<PetsHatchEggTree>("Tree", 0, 2);
            var area = scene.Area<PetsHatchTreeArea>("Eggs", 0, 2, tree.transform, 4);
            var first = Egg("First", -5, -3);
            var second = Egg("Second", -3, -3);
            // The front slot is turned 10 degrees so the test can see an offered egg take on the
            // slot's rotation.
            var front = scene.Add("Front", -1, 2, area.transform).transform;
            front.localEulerAngles = new Vector3(0f, 0f, 10f);
            // The area starts out holding both eggs, with front and back as the two position
            // references. The front slot also serves as the hint reference.
            Set(area, "possessedObjects", new List<SaveableObject> { first, second },
                "eggPositionReferences", new[] { front, scene.Add("Back", 1, 2, area.transform).transform });
            Set(scene.Add<PetsTreeHourglass>("Hourglass", 3, 2, tree.transform), "sandAnimator", scene.Animator("Anim", 4, tree.transform),
                "turnAnimator", scene.Animator("Anim", 6, tree.transform));
            // Cooldown runs from 3 s to 9 s along a linear curve, with maxTimeEggCount 3.
            Station(tree, "eggArea", area, "hintAnimation", Clip(tree, 2f), "hintReference", front, "minCooldown", 3f,
                "maxCooldown", 9f, "maxTimeEggCount", 3, "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Guide(tree);
            scene.Start();

            scene.Wait(1.3f);
            Assert.Equal(10f, first.transform.localEulerAngles.z, 3);
            // The first drag grabs at the back egg and leaves it where it is. The second takes the
            // egg on offer at the front.
            scene.Drag(V(1, 2), V(4, -3));
            scene.Drag(V(-1, 2), V(-4, -3));
            // The back egg is still waiting at 3.5 s but has moved to the front by 5.3 s. There it
            // can be dragged again, because its collider is back on.
            scene.Wait(3.5f);
            Assert.Equal(V(1, 2), second.transform.position);
            scene.Wait(1.8f);
            Assert.Equal(V(-1, 2), second.transform.position);
            Assert.True(second.GetComponent<Collider2D>().enabled);
            Assert.Equal(new[] { "Tree_Egg", "Tree_Egg_Pop", "Egg_Glow", "Hourglass_Rotate", "Tree_Timer_Loop", "Tree_Timer_End",
                "Tree_Egg", "Tree_Egg_Pop", "Egg_Glow" }, scene.SoundsWithout("EnchantedCafe_"));

            // After the second take, the timer end sounds only between 5.6 s and 6.2 s later. That
            // is longer than the first wait, so each egg taken lengthens the cooldown.
            scene.Drag(V(-1, 2), V(-2, -3));
            scene.Wait(5.6f);
            Assert.Single(scene.SoundsWithout("EnchantedCafe_"), "Tree_Timer_End");
            scene.Wait(0.6f);
            Assert.Equal(2, scene.SoundsWithout("EnchantedCafe_").Count(s => s == "Tree_Timer_End"));

            // A finish callback that starts the next turn keeps that turn's callback.
            var hourglass = tree.GetComponentInChildren<PetsTreeHourglass>();
            int turns = 0;
            // The outer callback starts a fresh 1 s turn from inside the finish of the first. Over
            // 6 s the inner callback must run exactly once.
            hourglass.StartAnimation(1f, () => hourglass.StartAnimation(1f, () => turns++));
            scene.Wait(6f);
            Assert.Equal(1, turns);
        }

        [Fact]
        public void ColorPoolOpensForAnEggAndTintsItButBouncesOthers()
        {
            var pools = scene.Add<PetsHatchColorPool>("Pools");
            var pink = Pool(pools, -2, PetColor.Pink);
            var blue = Pool(pools, 2, PetColor.Blue);
            // Only the two pool areas are given. The PetsHatchColorPool itself gets no
            // guideReference from Station.
            Station(pools, "poolAreas", new[] { pink, blue });
            Guide(pools);
            var egg = Egg("Egg", -4, -3);
            var ball = scene.Item<ItemDraggable>("Ball", 4, -3);
            scene.Start();

            // Dropped in the pink pool, the egg's own renderer takes the pink tint. Moved on to
            // the blue pool, it is tinted again.
            scene.Drag(V(-4, -3), V(-2, 2));
            Assert.Equal(new Color(1f, 0.6f, 0.8f, 1f), egg.GetComponent<SVGRenderer>().color);
            scene.Drag(V(-2, 2), V(2, 2));
            Assert.Equal(new Color(0.4f, 0.7f, 1f, 1f), egg.GetComponent<SVGRenderer>().color);

            scene.Wait(1f);
            // The ball is refused by the pink pool: the pool stays empty and the ball is pushed
            // out to (0, 2).
            scene.Drag(V(4, -3), V(-2, 2));
            Assert.Empty(pink.PossessedObjects);
            Assert.Equal(V(0, 2), ball.transform.position);
            // Only the egg's two pool visits opened a pool, so Flower_Open plays twice.
            Assert.Equal(2, scene.SoundsWithout("EnchantedCafe_").Count(n => n == "Flower_Open"));
        }

        [Fact]
        public void NozzleSpraysItsPatternOnTheEggButOnlyShakesWhileBusy()
        {
            var sprayer = scene.Add<PetsHatchPatternSelector>("Sprayer");
            var dots = Nozzle(sprayer, -3, 2, PetPattern.Dots);
            var stars = Nozzle(sprayer, 3, 2, PetPattern.Stars);
            Station(sprayer, "eggArea", scene.Area<ActionAreaAttachSlot>("EggSpot", 0, -2, sprayer.transform),
                "triggers", new[] { dots, stars });
            Guide(sprayer);
            // The pattern child's asset name tells which pattern was applied. Egg names the assets
            // after PetPattern's names.
            var pattern = Egg("Egg", -4, -3).transform.Find("Pattern").GetComponent<SVGRenderer>();
            scene.Start();

            // With the egg in its spot, the stars nozzle is tapped while the dots spray is still
            // running. That nozzle only plays its busy shake, and the egg comes out with dots.
            scene.Drag(V(-4, -3), V(0, -2));
            scene.Tap(V(-3, 2));
            scene.Tap(V(3, 2));
            Assert.True(stars.GetComponentInChildren<Animation>().isPlaying);
            scene.Wait(0.5f);
            Assert.Equal("Dots", pattern.vectorGraphics.name);

            // Once the first spray has ended, a new tap on stars sprays again. The result is two
            // Egg_Spray sounds in all.
            scene.Wait(0.5f);
            scene.Tap(V(3, 2));
            scene.Wait(0.5f);
            Assert.Equal("Stars", pattern.vectorGraphics.name);
            Assert.Equal(new[] { "Egg_Spray", "Egg_Spray" }, scene.SoundsWithout("EnchantedCafe_"));
        }

        [Fact]
        public void NestHatchesOnceAndKeepsCountAndClockThroughASceneSwitch()
        {
            // "Test" rebuilds the manager and nest when the town switches back. "Away" holds only
            // a manager. BuildNest is also called directly for the first load.
            EngineHost.RegisterScene("Test", () => { scene.Add<LocalSceneManager>("Manager"); BuildNest(); });
            EngineHost.RegisterScene("Away", () => scene.Add<LocalSceneManager>("Manager"));
            BuildNest();
            scene.Start();
            var first = Find<HatchableEgg>("First");

            // The first egg goes into the nest's egg spot and the ball goes onto the straw. After
            // 0.8 s the first egg holds a pet, and its Pet child is active.
            scene.Drag(V(-4, 3), V(2, 0));
            scene.Drag(V(-4, -3), V(2, -3));
            scene.Wait(0.8f);
            Assert.True(first.HasPet() && first.transform.Find("Pet").gameObject.activeSelf);
            // Pulling the hatched pet away frees the egg spot for the second egg.
            scene.Drag(V(2, 0), V(-2, 3));

            // Colour is set directly so the test can check that it survives the scene switch.
            first.SetColor(PetColor.Pink);
            scene.Drag(V(-4, 0), V(2, 0));
            scene.Wait(1f);
            float progress = Find<HatchableEgg>("Second").HatchProgress;
            TownLoader.SwitchScene("Away", new ItemDraggable[0]);
            scene.Wait(1f);
            TownLoader.SwitchScene("Test", new ItemDraggable[0]);
            // One step runs the reloaded scene's first frame before its objects are read.
            EngineHost.Step();
            // Both eggs are found again by name, because the objects held from before the switch
            // belonged to the unloaded scene.
            var second = Find<HatchableEgg>("Second");
            first = Find<HatchableEgg>("First");
            // Reloading does not replay the sound; the only Egg_Hatching is the first egg's.
            Assert.Equal(new[] { "Egg_Hatching" }, scene.SoundsWithout("EnchantedCafe_"));
            // The second egg goes on from its own progress, with the time away (a quarter of its 4 s) added.
            Assert.InRange(second.HatchProgress, progress + 0.24f, progress + 0.26f);
            Assert.True(first.HasPet() && first.transform.Find("Pet").gameObject.activeSelf && !first.transform.Find("Shell").gameObject.activeSelf);
            Assert.Equal(new Color(1f, 0.6f, 0.8f, 1f), first.GetComponent<SVGRenderer>().color);
            // The second egg's hatch ends between 0.8 s and 1.8 s after the return.
            scene.Wait(0.8f);
            Assert.False(second.HasPet());
            scene.Wait(1f);
            Assert.True(second.HasPet());
        }

        [Fact]
        public void ShowerTurnsOnAndOffOnATapButIgnoresTapsMidTurn()
        {
            var shower = scene.Area<PetsHatchShowerFlower>("Shower");
            StreetSVGAnimator idle = scene.Animator("Anim", 6, shower.transform), start = scene.Animator("Anim", 12, shower.transform),
                play = scene.Animator("Anim", 6, shower.transform), end = scene.Animator("Anim", 12, shower.transform);
            // Idle and play loop with -1; start and end play through once.
            idle.loops = play.loops = -1;
            var water = scene.Add<EffectController>("Water", 0, 0, shower.transform);
            Set(shower, "tap", shower.gameObject.AddComponent<DPTapChecker>(), "idleAnimator", idle, "startAnimator", start,
                "playAnimatior", play, "endAnimator", end, "showerParticle", water);
            scene.Start();

            scene.Tap(V(0, 0));
            // The second tap lands during the start turn and is ignored, so start is still showing
            // and playing.
            scene.Tap(V(0, 0));
            Assert.True(start.SvgRender.enabled && start.isPlaying && !idle.SvgRender.enabled);
            scene.Wait(0.5f);
            Assert.True(play.SvgRender.enabled && play.isPlaying && !start.SvgRender.enabled && water.isPlaying());
            Assert.Equal(new[] { "Flower_Shower" }, scene.SoundsWithout("EnchantedCafe_"));

            // A tap during play stops the water and the shower sound. The end animation then
            // shows, and within 0.5 s idle is back.
            scene.Tap(V(0, 0));
            Assert.False(water.isPlaying() || scene.Manager.SoundPlayer.Records[0].IsPlaying);
            Assert.True(end.SvgRender.enabled && !play.SvgRender.enabled);
            scene.Wait(0.5f);
            Assert.True(idle.SvgRender.enabled && idle.isPlaying && !end.SvgRender.enabled);
        }

        [Fact]
        public void BurrowCoverSlidesOnATapAndItsHoleTakesItemsOnlyWhileOpen()
        {
            var hider = scene.Add<PetsEggHider>("Burrow");
            var cover = scene.Area<DPTapChecker>("Cover", 0, 2, hider.transform);
            var hole = scene.Area<ActionAreaAttach>("Hole", -2, -2, hider.transform);
            Set(hider, "tapChecker", cover, "areas", new ActionArea[] { hole }, "transformToMove", cover.transform,
                "openReference", scene.Add("Open", 5, 2, hider.transform).transform);
            var acorn = scene.Item<ItemDraggable>("Acorn", -5, -2);
            var ball = scene.Item<ItemDraggable>("Ball", -5, 0);
            scene.Start();

            // The hole refuses the acorn while the cover is shut.
            scene.Drag(V(-5, -2), V(-2, -2));
            Assert.Empty(hole.PossessedObjects);
            scene.Tap(V(0, 2));
            // This second tap hits the cover mid-slide and is ignored. The cover still ends at the
            // open reference, (5, 2).
            scene.Tap(cover.transform.position);
            scene.Wait(1f);
            Assert.Equal(V(5, 2), cover.transform.position);
            // With the hole open, the acorn is nudged within it and the ball is added. Both are
            // held, in that order.
            scene.Drag(V(-2, -2), V(-2.3f, -2));
            scene.Drag(V(-5, 0), V(-1.7f, -2));
            Assert.Equal(new SaveableObject[] { acorn, ball }, hole.PossessedObjects);

            // Closing the cover keeps the items, but the acorn's collider is turned off.
            scene.Tap(V(5, 2));
            scene.Wait(1f);
            Assert.Equal(V(0, 2), cover.transform.position);
            Assert.False(acorn.GetComponent<Collider2D>().enabled);
            Assert.Equal(new[] { "Burrow_Open", "Burrow_Close" }, scene.SoundsWithout("EnchantedCafe_"));
        }

        [Fact]
        public void GuideSparkleHintsFourStationsInTurnThenTurnsOffForGood()
        {
            var stations = new Component[5];
            for (int i = 0; i < 4; i++)
            {
                // Four sprayers sit along y = 3 at x = -6, -3, 0, 3. Each sprayer's nozzle sits on
                // its own position, so a tap there reaches that nozzle.
                stations[i] = scene.Add<PetsHatchPatternSelector>("Sprayer", 3 * i - 6, 3);
                Station(stations[i], "eggArea", scene.Add<ActionAreaAttach>("Spot", 0, 0, stations[i].transform),
                    "triggers", new[] { Nozzle(stations[i], 3 * i - 6, 3, PetPattern.Dots) });
            }
            // The fifth station is the recycling pool at (5, -2), fitted with a flower.
            stations[4] = scene.Add<PetsHatchRecyclePool>("Recycling", 5, -2);
            Flower(stations[4].transform, 5, -2);
            Station(stations[4]);
            // Five stations give a guide list of five, one entry each.
            var sparkle = Guide(stations).GetComponent<EffectController>();
            var egg = Egg("Egg", -5, -3);
            scene.Start();
            // The third station, out of turn: ignored.
            scene.Tap(V(0, 3));

            // On each turn the sparkle plays, moves over station i within 2.1 s, and the tap there
            // advances the guide.
            for (int i = 0; i < 4; i++)
            {
                Assert.True(sparkle.isPlaying());
                scene.Wait(2.1f);
                Assert.Equal(stations[i].transform.position, sparkle.transform.position);
                scene.Tap(stations[i].transform.position);
                scene.Wait(1.1f);
            }
            // After four stations the sparkle is off. Recycling the egg at the fifth does not
            // restart it, and the sparkle stays at the fourth station's (3, 3).
            Assert.False(sparkle.isPlaying());
            scene.Drag(V(-5, -3), V(5, -2));
            scene.Wait(1f);
            Assert.False(egg || sparkle.isPlaying());
            Assert.Equal(V(3, 3), sparkle.transform.position);
        }

        /// <summary>
        /// The nest (hatching takes 2 s, then 4 s, then 6 s) with a straw area, its guide, two eggs and a ball.
        /// </summary>
        private void BuildNest()
        {
            var nest = scene.Add<PetsHatchNest>("Nest", 2, 0);
            // The straw area at (2, -3) is where the nest test drops the ball.
            scene.Area<ActionAreaAttach>("Straw", 2, -3, nest.transform);
            // The shake clip runs 0.5 s and the change effect 1 s.
            Station(nest, "eggArea", scene.Area<ActionAreaAttachSlot>("EggSpot", 2, 0, nest.transform),
                "eggShakeAnimation", Clip(nest, 0.5f), "minHatchTime", 2f, "maxHatchTime", 6f, "maxTimeEggCount", 2,
                "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f),
                "hatchEffect", scene.Add<EffectController>("Hatching", 2, 0, nest.transform),
                "changeEffect", Set(scene.Add<EffectController>("Change", 2, 0, nest.transform), "duration", 1f));
            Guide(nest);
            Egg("First", -4, 3);
            Egg("Second", -4, 0);
            scene.Item<ItemDraggable>("Ball", -4, -3);
        }

        /// <summary>
        /// A guide station (its own spot is the guide's target) with its glow and the given fields.
        /// </summary>
        private void Station(Component station, params object[] fields)
        {
            // Each other station is its own guide target, which is why the guide sparkle lands on
            // a station's own position.
            if (!(station is PetsHatchColorPool))
            {
                Set(station, "guideReference", station.transform);
            }
            var glow = scene.Add<PetsCafeGlow>("Glow", 0, 0, station.transform);
            // The glow gets one renderer on its own object before it is handed to the station.
            Set(station, "glow", Set(glow, "glowRenders", new[] { glow.gameObject.AddComponent<SVGRenderer>() }));
            Set(station, fields);
        }

        /// <summary>
        /// The egg guide over the stations in turn. Its steps are four, hard-coded, so a shorter list
        /// repeats its last station up to four.
        /// </summary>
        private PetsEggGiudeHelper Guide(params Component[] stations)
        {
            var guide = scene.Add<PetsEggGiudeHelper>("Guide");
            // For one station the list is four copies of it. For five stations there are five
            // entries, one each.
            var objects = new GameObject[Math.Max(4, stations.Length)];
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i] = stations[Math.Min(i, stations.Length - 1)].gameObject;
            }
            return Set(guide, "interactObjects", objects,
                "effect", guide.gameObject.AddComponent<EffectController>(), "effectParent", guide.transform);
        }

        private PetsEggFlowerSlot Flower(Transform parent, float x, float y)
        {
            var flower = scene.Area<PetsEggFlowerSlot>("Flower", x, y, parent);
            Set(flower, "recycleArea", scene.Add<PetsEggRecycleArea>("Recycle", x, y - 3, parent),
                "flyTarget", scene.Add("Target", x + 4, y, flower.transform).transform);
            // Names ending in "s" get a one-animator array, such as idleAnimators. The others get
            // an EffectController with a duration of 1 s or 0 s, as for flyEffect.
            foreach (string name in ("attachFinishEffect idleEffect getItemEffect flyEffect openIdleEffect"
                + " openAnimators idleAnimators attachAnimators endAnimators").Split(' '))
            {
                // The attach and get-item bursts end by themselves; the idle effects and the flight loop.
                Set(flower, name, name.EndsWith("s") ? new[] { scene.Animator("Anim", 6, flower.transform) }
                    : (object)Set(scene.Add<EffectController>(name, x, y, flower.transform),
                        "duration", name == "attachFinishEffect" || name == "getItemEffect" ? 1f : 0f));
            }
            return flower;
        }

        private PetsHatchColorPoolArea Pool(Component parent, float x, PetColor color)
        {
            // The name comes from the enum, such as "PinkPool". Every pool sits at y = 2.
            var pool = scene.Area<PetsHatchColorPoolArea>(color + "Pool", x, 2, parent.transform);
            return Set(pool, "color", color, "openAnimators", new[] { scene.Animator("Anim", 6, pool.transform) },
                "attachAnimator", scene.Animator("Anim", 6, pool.transform),
                "glowEffet", scene.Add<EffectController>(color + "Glow", x, 2, pool.transform),
                "attachEffect", Set(scene.Add<EffectController>("Splash", x, 2, pool.transform), "duration", 1f));
        }

        private PetsHatchPatternTrigger Nozzle(Component parent, float x, float y, PetPattern pattern)
        {
            var nozzle = scene.Area<PetsHatchPatternTrigger>(pattern + "Nozzle", x, y, parent.transform, 1);
            nozzle.gameObject.AddComponent<DPRaycastReceiver>();
            // Busy shake 0.5 s and spray effect 1 s. The nested Set calls return the nozzle fully
            // wired.
            return Set(nozzle, "busyAnimation", Clip(nozzle, 0.5f), "pattern", pattern,
                "animator", scene.Animator("Anim", 24, nozzle.transform),
                "effect", Set(scene.Add<EffectController>("Spray", x, y, nozzle.transform), "duration", 1f));
        }

        /// <summary>
        /// An egg a finger can drag: its own renderer takes the colour, the child "Pattern" the pattern.
        /// </summary>
        private HatchableEgg Egg(string name, float x, float y)
        {
            var egg = scene.Item<HatchableEgg>(name, x, y);
            // The Pet child starts inactive; the nest test reads its activeSelf to see a hatch.
            scene.Add("Pet", x, y, egg.transform).SetActive(false);
            // The Shell child is the egg visual, which the nest test expects hidden once the pet
            // is out.
            return Set(egg, "eggVisual", scene.Add("Shell", x, y, egg.transform), "petVisual", egg.transform.Find("Pet").gameObject,
                "colorRenders", new[] { egg.GetComponent<SVGRenderer>() },
                "patternRenders", new[] { scene.Add<SVGRenderer>("Pattern", x, y, egg.transform) },
                "patternArts", Arts(Enum.GetNames(typeof(PetPattern))));
        }

        /// <summary>
        /// A legacy animation on a child "Clip" of the parent, with one clip that waits to be played.
        /// </summary>
        private Animation Clip(Component parent, float length)
        {
            return Clips(scene.Add("Clip", 0, 0, parent.transform), length, "Clip");
        }
    }
}
