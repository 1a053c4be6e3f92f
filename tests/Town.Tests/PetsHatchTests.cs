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
        private readonly TownScene scene = new TownScene();

        [Fact]
        public void FlowerSwallowsEggsAndUnicornsButSpitsOutOthers()
        {
            int recycled = 0;
            Flower(null, 3, 0).AddRecycleListener(() => recycled++);
            var egg = Egg("Egg", -3, 0);
            var ball = Item<ItemDraggable>("Ball", -3, 3);
            var unicorn = Item<ItemPet>("Unicorn", -3, -3);
            Set(unicorn, "petVisual", Make<ItemPetVisual>("Look", 0, 0, unicorn));
            scene.Start();
            var fly = Find<EffectController>("flyEffect");

            scene.Drag(V(-3, 0), V(3, 0));
            scene.Wait(2.5f);
            Assert.True(!egg && recycled == 1);
            Assert.True(fly.isPlaying() && fly.transform.position.y > 3f);
            Assert.Equal(new[] { "Flower_Open", "Flower_Spit", "Flower_Close" }, Heard());

            scene.Drag(V(-3, 3), V(3, 0));
            Assert.False(ball.GetComponent<Collider2D>().enabled);
            scene.Wait(2f);
            Assert.Equal(V(5, 0), ball.transform.position);
            scene.Drag(V(-3, -3), V(3, 0));
            scene.Wait(1f);
            Assert.True(!unicorn && recycled == 2);
        }

        [Fact]
        public void TreeOffersOneEggAtATimeAndRefillsAfterAGrowingCooldown()
        {
            var tree = Make<PetsHatchEggTree>("Tree", 0, 2);
            var area = Make<PetsHatchTreeArea>("Eggs", 0, 2, tree, 4);
            var first = Egg("First", -5, -3);
            var second = Egg("Second", -3, -3);
            var front = Make<Transform>("Front", -1, 2, area);
            front.localEulerAngles = new Vector3(0f, 0f, 10f);
            Fields(area, "possessedObjects", new List<SaveableObject> { first, second },
                "eggPositionReferences", new[] { front, Make<Transform>("Back", 1, 2, area) });
            Fields(Make<PetsTreeHourglass>("Hourglass", 3, 2, tree), "sandAnimator", Anim(tree, 4), "turnAnimator", Anim(tree));
            Station(tree, "eggArea", area, "hintAnimation", Clip(tree, 2f), "hintReference", front, "minCooldown", 3f,
                "maxCooldown", 9f, "maxTimeEggCount", 3, "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Guide(tree);
            scene.Start();

            scene.Wait(1.3f);
            Assert.Equal(10f, first.transform.localEulerAngles.z, 3);
            scene.Drag(V(1, 2), V(4, -3));
            scene.Drag(V(-1, 2), V(-4, -3));
            scene.Wait(3.5f);
            Assert.Equal(V(1, 2), second.transform.position);
            scene.Wait(1.8f);
            Assert.Equal(V(-1, 2), second.transform.position);
            Assert.True(second.GetComponent<Collider2D>().enabled);
            Assert.Equal(new[] { "Tree_Egg", "Tree_Egg_Pop", "Egg_Glow", "Hourglass_Rotate", "Tree_Timer_Loop", "Tree_Timer_End",
                "Tree_Egg", "Tree_Egg_Pop", "Egg_Glow" }, Heard());

            scene.Drag(V(-1, 2), V(-2, -3));
            scene.Wait(5.6f);
            Assert.Single(Heard(), "Tree_Timer_End");
            scene.Wait(0.6f);
            Assert.Equal(2, Heard().Count(s => s == "Tree_Timer_End"));
        }

        [Fact]
        public void ColorPoolOpensForAnEggAndTintsItButBouncesOthers()
        {
            var pools = Make<PetsHatchColorPool>("Pools", 0, 0);
            var pink = Pool(pools, -2, PetColor.Pink);
            var blue = Pool(pools, 2, PetColor.Blue);
            Station(pools, "poolAreas", new[] { pink, blue });
            Guide(pools);
            var egg = Egg("Egg", -4, -3);
            var ball = Item<ItemDraggable>("Ball", 4, -3);
            scene.Start();

            scene.Drag(V(-4, -3), V(-2, 2));
            Assert.Equal(new Color(1f, 0.6f, 0.8f, 1f), egg.GetComponent<SVGRenderer>().color);
            scene.Drag(V(-2, 2), V(2, 2));
            Assert.Equal(new Color(0.4f, 0.7f, 1f, 1f), egg.GetComponent<SVGRenderer>().color);

            scene.Wait(1f);
            scene.Drag(V(4, -3), V(-2, 2));
            Assert.Empty(pink.PossessedObjects);
            Assert.Equal(V(0, 2), ball.transform.position);
            Assert.Equal(2, Heard().Count(n => n == "Flower_Open"));
        }

        [Fact]
        public void NozzleSpraysItsPatternOnTheEggButOnlyShakesWhileBusy()
        {
            var sprayer = Make<PetsHatchPatternSelector>("Sprayer", 0, 0);
            var dots = Nozzle(sprayer, -3, 2, PetPattern.Dots);
            var stars = Nozzle(sprayer, 3, 2, PetPattern.Stars);
            Station(sprayer, "eggArea", Make<ActionAreaAttachSlot>("EggSpot", 0, -2, sprayer, 2), "triggers", new[] { dots, stars });
            Guide(sprayer);
            var pattern = Egg("Egg", -4, -3).transform.Find("Pattern").GetComponent<SVGRenderer>();
            scene.Start();

            scene.Drag(V(-4, -3), V(0, -2));
            scene.Tap(V(-3, 2));
            scene.Tap(V(3, 2));
            Assert.True(stars.GetComponentInChildren<Animation>().isPlaying);
            scene.Wait(0.5f);
            Assert.Equal("Dots", pattern.vectorGraphics.name);

            scene.Wait(0.5f);
            scene.Tap(V(3, 2));
            scene.Wait(0.5f);
            Assert.Equal("Stars", pattern.vectorGraphics.name);
            Assert.Equal(new[] { "Egg_Spray", "Egg_Spray" }, Heard());
        }

        [Fact]
        public void NestHatchesOnceAndKeepsCountAndClockThroughASceneSwitch()
        {
            EngineHost.RegisterScene("Test", () => { Make<LocalSceneManager>("Manager", 0, 0); BuildNest(); });
            EngineHost.RegisterScene("Away", () => Make<LocalSceneManager>("Manager", 0, 0));
            BuildNest();
            scene.Start();
            var first = Find<HatchableEgg>("First");

            scene.Drag(V(-4, 3), V(2, 0));
            scene.Drag(V(-4, -3), V(2, -3));
            scene.Wait(0.8f);
            Assert.True(first.HasPet() && first.transform.Find("Pet").gameObject.activeSelf);
            scene.Drag(V(2, 0), V(-2, 3));

            scene.Drag(V(-4, 0), V(2, 0));
            float left = Time.time;
            TownLoader.SwitchScene("Away", new ItemDraggable[0]);
            scene.Wait(1f);
            TownLoader.SwitchScene("Test", new ItemDraggable[0]);
            EngineHost.Step();
            var second = Find<HatchableEgg>("Second");
            Assert.Equal(new[] { "Egg_Hatching" }, Heard());
            scene.Wait(left + 3f - Time.time);
            Assert.False(second.HasPet());
            scene.Wait(1.7f);
            Assert.True(second.HasPet());
        }

        [Fact]
        public void ShowerTurnsOnAndOffOnATapButIgnoresTapsMidTurn()
        {
            var shower = Make<PetsHatchShowerFlower>("Shower", 0, 0, null, 2);
            StreetSVGAnimator idle = Anim(shower), start = Anim(shower, 12), play = Anim(shower), end = Anim(shower, 12);
            idle.loops = play.loops = -1;
            var water = Make<EffectController>("Water", 0, 0, shower);
            Fields(shower, "tap", shower.gameObject.AddComponent<DPTapChecker>(), "idleAnimator", idle, "startAnimator", start,
                "playAnimatior", play, "endAnimator", end, "showerParticle", water);
            scene.Start();

            scene.Tap(V(0, 0));
            scene.Tap(V(0, 0));
            Assert.True(start.SvgRender.enabled && start.isPlaying && !idle.SvgRender.enabled);
            scene.Wait(0.5f);
            Assert.True(play.SvgRender.enabled && play.isPlaying && !start.SvgRender.enabled && water.isPlaying());
            Assert.Equal(new[] { "Flower_Shower" }, Heard());

            scene.Tap(V(0, 0));
            Assert.False(water.isPlaying() || scene.Manager.SoundPlayer.Records[0].IsPlaying);
            Assert.True(end.SvgRender.enabled && !play.SvgRender.enabled);
            scene.Wait(0.5f);
            Assert.True(idle.SvgRender.enabled && idle.isPlaying && !end.SvgRender.enabled);
        }

        [Fact]
        public void BurrowCoverSlidesOnATapAndItsHoleTakesItemsOnlyWhileOpen()
        {
            var hider = Make<PetsEggHider>("Burrow", 0, 0);
            var cover = Make<DPTapChecker>("Cover", 0, 2, hider, 2);
            var hole = Make<ActionAreaAttach>("Hole", -2, -2, hider, 2);
            Fields(hider, "tapChecker", cover, "areas", new ActionArea[] { hole }, "transformToMove", cover.transform,
                "openReference", Make<Transform>("Open", 5, 2, hider));
            var acorn = Item<ItemDraggable>("Acorn", -5, -2);
            var ball = Item<ItemDraggable>("Ball", -5, 0);
            scene.Start();

            scene.Drag(V(-5, -2), V(-2, -2));
            Assert.Empty(hole.PossessedObjects);
            scene.Tap(V(0, 2));
            scene.Tap(cover.transform.position);
            scene.Wait(1f);
            Assert.Equal(V(5, 2), cover.transform.position);
            scene.Drag(V(-2, -2), V(-2.3f, -2));
            scene.Drag(V(-5, 0), V(-1.7f, -2));
            Assert.Equal(new SaveableObject[] { acorn, ball }, hole.PossessedObjects);

            scene.Tap(V(5, 2));
            scene.Wait(1f);
            Assert.Equal(V(0, 2), cover.transform.position);
            Assert.False(acorn.GetComponent<Collider2D>().enabled);
            Assert.Equal(new[] { "Burrow_Open", "Burrow_Close" }, Heard());
        }

        [Fact]
        public void GuideSparkleVisitsAllFiveStationsInTurnThenStops()
        {
            var stations = new Component[5];
            for (int i = 0; i < 4; i++)
            {
                stations[i] = Make<PetsHatchPatternSelector>("Sprayer", 3 * i - 6, 3);
                Station(stations[i], "eggArea", Make<ActionAreaAttach>("Spot", 0, 0, stations[i]),
                    "triggers", new[] { Nozzle(stations[i], 3 * i - 6, 3, PetPattern.Dots) });
            }
            stations[4] = Make<PetsHatchRecyclePool>("Recycling", 5, -2);
            Flower(stations[4], 5, -2);
            Station(stations[4]);
            var sparkle = Guide(stations).GetComponent<EffectController>();
            var egg = Egg("Egg", -5, -3);
            scene.Start();
            scene.Wait(2.1f);
            Assert.Equal(V(-6, 3), sparkle.transform.position);
            Assert.False(sparkle.isPlaying());

            scene.Tap(V(0, 3));
            scene.Wait(1f);
            Assert.Equal(V(-6, 3), sparkle.transform.position);
            for (int i = 0; i < 4; i++)
            {
                scene.Tap(V(3 * i - 6, 3));
                scene.Wait(3.1f);
                Assert.Equal(stations[i + 1].transform.position, sparkle.transform.position);
            }
            scene.Drag(V(-5, -3), V(5, -2));
            scene.Wait(1f);
            Assert.False(egg || sparkle.isPlaying());
            Assert.Equal(V(5, -2), sparkle.transform.position);
        }

        /// <summary>
        /// The nest (hatching takes 2 s, then 4 s, then 6 s) with a straw area, its guide, two eggs and a ball.
        /// </summary>
        private static void BuildNest()
        {
            var nest = Make<PetsHatchNest>("Nest", 2, 0);
            Make<ActionAreaAttach>("Straw", 2, -3, nest, 2);
            Station(nest, "eggArea", Make<ActionAreaAttachSlot>("EggSpot", 2, 0, nest, 2), "eggShakeAnimation", Clip(nest, 0.5f),
                "minHatchTime", 2f, "maxHatchTime", 6f, "maxTimeEggCount", 2, "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f),
                "hatchEffect", Make<EffectController>("Hatching", 2, 0, nest), "changeEffect", Make<EffectController>("Change", 2, 0, nest));
            Guide(nest);
            Egg("First", -4, 3);
            Egg("Second", -4, 0);
            Item<ItemDraggable>("Ball", -4, -3);
        }

        /// <summary>
        /// A guide station (its own spot is the guide's target) with its glow and the given fields.
        /// </summary>
        private static void Station(Component station, params object[] fields)
        {
            if (!(station is PetsHatchColorPool))
            {
                Set(station, "guideReference", station.transform);
            }
            var glow = Make<PetsCafeGlow>("Glow", 0, 0, station);
            Fields(station, "glow", Fields(glow, "glowRenders", new[] { glow.gameObject.AddComponent<SVGRenderer>() }));
            Fields(station, fields);
        }

        private static PetsEggGiudeHelper Guide(params Component[] stations)
        {
            var guide = Make<PetsEggGiudeHelper>("Guide", 0, 0);
            return Fields(guide, "interactObjects", Array.ConvertAll(stations, s => s.gameObject),
                "effect", guide.gameObject.AddComponent<EffectController>(), "effectParent", guide.transform);
        }

        private static PetsEggFlowerSlot Flower(Component parent, float x, float y)
        {
            var flower = Make<PetsEggFlowerSlot>("Flower", x, y, parent, 2);
            Fields(flower, "recycleArea", Make<PetsEggRecycleArea>("Recycle", x, y - 3, parent),
                "flyTarget", Make<Transform>("Target", x + 4, y, flower));
            foreach (string name in ("attachFinishEffect idleEffect getItemEffect flyEffect openIdleEffect"
                + " openAnimators idleAnimators attachAnimators endAnimators").Split(' '))
            {
                Set(flower, name, name.EndsWith("s") ? new[] { Anim(flower) } : (object)Make<EffectController>(name, x, y, flower));
            }
            return flower;
        }

        private static PetsHatchColorPoolArea Pool(Component parent, float x, PetColor color)
        {
            var pool = Make<PetsHatchColorPoolArea>(color + "Pool", x, 2, parent, 2);
            return Fields(pool, "color", color, "openAnimators", new[] { Anim(pool) },
                "attachAnimator", Anim(pool), "glowEffet", Make<EffectController>(color + "Glow", x, 2, pool),
                "attachEffect", Make<EffectController>("Splash", x, 2, pool));
        }

        private static PetsHatchPatternTrigger Nozzle(Component parent, float x, float y, PetPattern pattern)
        {
            var nozzle = Make<PetsHatchPatternTrigger>(pattern + "Nozzle", x, y, parent, 1);
            nozzle.gameObject.AddComponent<DPRaycastReceiver>();
            return Fields(nozzle, "busyAnimation", Clip(nozzle, 0.5f), "pattern", pattern, "animator", Anim(nozzle, 24),
                "effect", Make<EffectController>("Spray", x, y, nozzle));
        }

        /// <summary>
        /// An egg a finger can drag: its own renderer takes the colour, the child "Pattern" the pattern.
        /// </summary>
        private static HatchableEgg Egg(string name, float x, float y)
        {
            var egg = Item<HatchableEgg>(name, x, y);
            Make<Transform>("Pet", x, y, egg).gameObject.SetActive(false);
            return Fields(egg, "eggVisual", Make<Transform>("Shell", x, y, egg).gameObject, "petVisual", egg.transform.Find("Pet").gameObject,
                "colorRenders", new[] { egg.GetComponent<SVGRenderer>() }, "patternRenders", new[] { Make<SVGRenderer>("Pattern", x, y, egg) },
                "patternArts", Enum.GetNames(typeof(PetPattern)).Select(Art).ToArray());
        }

        private static T Item<T>(string name, float x, float y) where T : ItemDraggable
        {
            var item = Make<T>(name, x, y, null, 1);
            item.gameObject.AddComponent<SVGRenderer>();
            item.gameObject.AddComponent<DPDrag2D>();
            return item;
        }

        private static StreetSVGAnimator Anim(Component parent, int frames = 6)
        {
            StreetSVGAnimator animator = Make<SVGRenderer>("Anim", 0, 0, parent).gameObject.AddComponent<StreetSVGAnimator>();
            return Fields(animator, "frames", Enumerable.Range(0, frames).Select(i => Art("Frame" + i)).ToArray());
        }

        private static Animation Clip(Component parent, float length)
        {
            var animation = Make<Animation>("Clip", 0, 0, parent);
            animation.playAutomatically = false;
            animation.clip = new AnimationClip("Clip", length);
            return animation;
        }

        private static SVGAsset Art(string name)
        {
            SVGAsset art = ScriptableObject.CreateInstance<SVGAsset>();
            art.name = name;
            return art;
        }

        /// <summary>
        /// A new object at world (x, y) under parent, with a T and, given a size, a square collider.
        /// </summary>
        private static T Make<T>(string name, float x, float y, Component parent = null, float size = 0f) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent ? parent.transform : null, false);
            go.transform.position = V(x, y);
            if (size > 0f)
            {
                Collider(go.transform, size, size);
            }
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        private static T Fields<T>(T target, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                Set(target, (string)pairs[i], pairs[i + 1]);
            }
            return target;
        }

        private static T Find<T>(string name) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
        }

        private static List<string> Heard()
        {
            return LocalSceneManager.Instance.SoundPlayer.Records.ConvertAll(r => r.Name.Replace("EnchantedCafe_", ""));
        }

        private static Vector3 V(float x, float y)
        {
            return new Vector3(x, y, 0f);
        }
    }
}
