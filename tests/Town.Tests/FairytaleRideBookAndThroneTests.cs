using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace Town.Tests
{
    /// <summary>
    /// The fairytale ride's spell book and the props it stirs, the throne, guards, mirror and harp.
    /// </summary>
    public class FairytaleRideBookAndThroneTests
    {
        private static readonly Vector3 BookSpot = P(-5, 0);

        [Fact]
        public void TappedBookLiftsShelfItemsWhileOpenAndSlidesBackAfterADrag()
        {
            TownScene s = new TownScene();
            ActionAreaAttach shelf = Area<ActionAreaAttach>(s, 4, 0, 5);
            FairytaleRideSpellBook book = Book(s, shelf);
            ItemDraggable cup = Item<ItemDraggable>(s, "Cup", 0, -3);
            ItemDraggable hat = Item<ItemDraggable>(s, "Hat", 2, -3);
            Animal frog = Item<Animal>(s, "Frog", 4, -3);
            s.Start();
            s.Drag(P(0, -3), P(2.5f, 0));
            s.Drag(P(2, -3), P(4, 0));
            s.Drag(P(4, -3), P(5.5f, 0));

            s.Tap(BookSpot);
            Assert.Equal(new[] { "FairyTailRide_Spellbook_Open", "FairyTailRide_Spellbook_Spells" }, s.Sounds);
            s.Wait(2.5f);
            Assert.Equal("Float", cup.transform.parent.name);
            Assert.True(cup.transform.position.y > 0.4f && hat.transform.position.y > 0.4f && cup.GetOrderInLayer() == 100);
            Assert.Same(shelf.transform, frog.transform.parent);
            Assert.Equal(0f, frog.transform.position.y, 3);
            Assert.True(Shown(book, "Read") && !Shown(book, "Open") && Shown(book, "Effect"));
            Assert.True(book.GetComponentInChildren<EffectController>().isPlaying());

            s.Drag(hat.transform.position, P(0, -3));
            s.Tap(BookSpot);
            s.Wait(1f);
            Assert.Equal("FairyTailRide_Spellbook_Close", s.Sounds[s.Sounds.Count - 2]);
            Assert.Same(shelf.transform, cup.transform.parent);
            Assert.Equal(0f, cup.transform.position.y, 3);
            Assert.True(hat.transform.position == P(0, -3));
            Assert.True(Shown(book, "Open") && !Shown(book, "Read") && !Shown(book, "Effect"));
            Assert.Null(book.GetComponentInChildren<EffectController>());

            s.Drag(BookSpot, P(-2, 2));
            Assert.Equal(BookSpot, book.transform.position);
        }

        [Fact]
        public void OpenBookAnimatesDecorClosesCauldronAndFliesTheFlyBook()
        {
            TownScene s = new TownScene();
            FairytaleRideSpellBook book = Book(s);
            FairytaleRideAnimationForSpellBook deco = s.Add<FairytaleRideAnimationForSpellBook>("Deco", 0, 4);
            Animation sway = deco.gameObject.AddComponent<Animation>();
            sway.playAutomatically = false;
            sway.clip = new AnimationClip("Sway", 10f);
            StreetSVGAnimator glow = Anim(s, "Glow", 60, deco.transform);
            Wire(deco, "spellBook", book, "unityAnimation", sway, "SVGAnimation", glow);
            FairytaleRideCauldron pot = s.Add<FairytaleRideCauldron>("Cauldron", 4, -2);
            FairytaleRideCauldronArea potArea = Area<FairytaleRideCauldronArea>(s, 4, -2, 2, pot.transform);
            StreetSVGAnimator bubble = Anim(s, "Bubble", 4, pot.transform);
            Wire(pot, "bubblesAnimation", new[] { bubble }, "attachArea", potArea, "spellBook", book);
            FairytaleRideFlyBook fly = s.Add<FairytaleRideFlyBook>("FlyBook", 0, 2);
            BoxCollider2D sky = TownScene.Collider(s.Add("Sky", 0, 2).transform, 6, 2);
            Wire(fly, "bookIdleAnimation", Anim(s, "Idle", 4, fly.transform), "bookFlyAnimation", Anim(s, "Fly", 4, fly.transform),
                "area", sky, "spellBook", book);
            ItemDraggable pebble = Item<ItemDraggable>(s, "Pebble", 0, -3);
            s.Start();
            Assert.InRange(bubble.transform.localScale.x, 0.5f, 1f);

            s.Tap(BookSpot);
            Assert.True(sway.isPlaying && glow.isPlaying);
            Assert.False(potArea.GetComponent<Collider2D>().enabled);
            Assert.True(Shown(fly, "Fly") && !Shown(fly, "Idle"));
            s.Drag(P(0, -3), P(4, -2));
            Assert.Null(pebble.transform.parent);
            Vector3 flown = fly.transform.position;
            Assert.True(flown.x != 0 && sky.bounds.Contains(flown));

            s.Tap(BookSpot);
            Assert.False(sway.isPlaying || glow.isPlaying);
            Assert.Equal(0f, sway["Sway"].time);
            Assert.True(Shown(fly, "Idle") && !Shown(fly, "Fly"));
            flown = fly.transform.position;
            s.Drag(P(4, -2), P(4.3f, -2.2f));
            Assert.Equal(new SaveableObject[] { pebble }, potArea.PossessedObjects);
            Assert.Equal(flown, fly.transform.position);
        }

        [Fact]
        public void ThroneMarchesGuardsForAnAnimalShowsAFaceForAPetAndOpenBookLoopsGuards()
        {
            TownScene s = new TownScene();
            FairytaleRideSpellBook book = Book(s);
            FairytaleRideGuard guard = Guard(s, book);
            FairytaleRideMagicMirror mirror = Mirror(s);
            FairytaleRideThroneSeatArea throne = Area<FairytaleRideThroneSeatArea>(s, 3, -3, 2);
            EffectController rays = s.Add<EffectController>("Rays", 3, -1);
            Wire(throne, "magicMirror", mirror, "sunrayEffect", rays, "guardsAnimation", new[] { guard });
            Animal frog = Item<Animal>(s, "Frog", 0, -4);
            ItemDraggable cup = Item<ItemDraggable>(s, "Cup", -2, -4);
            ItemPet cat = Pet(s, "Cat", 1);
            s.Start();

            s.Drag(P(0, -4), P(3, -3));
            Assert.True(rays.isPlaying());
            Assert.Contains("FairyTailRide_Throne_GloriousRejoice", s.Sounds);
            s.Drag(P(-2, -4), P(3.3f, -3.3f));
            Assert.Null(cup.transform.parent);
            Vector3 post = P(-3, 3), home = P(-6, 3);
            s.Wait(2.5f);
            Assert.Contains("FairyTailRide_Armor_Stop", s.Sounds);
            Assert.True(Shown(guard, "Turn") && !Shown(guard, "Hit") && !Shown(mirror, "Glow"));
            s.Wait(3f);
            Assert.Equal(post, guard.transform.position);

            s.Drag(frog.transform.position, P(0, -4));
            Assert.False(rays.isPlaying());
            s.Wait(4f);
            Assert.Equal(home, guard.transform.position);

            s.Drag(P(1, -4), P(3, -3));
            Assert.True(Shown(mirror, "Glow") && rays.isPlaying());
            Assert.False(mirror.GetComponent<BoxCollider2D>().enabled);
            s.Drag(cat.transform.position, P(1, -4));
            Assert.True(mirror.GetComponent<BoxCollider2D>().enabled);
            Assert.False(Shown(mirror, "Glow"));
            Assert.Equal(home, guard.transform.position);

            s.Tap(BookSpot);
            s.Wait(1.1f);
            Assert.Equal(post, guard.transform.position);
            s.Wait(6.5f);
            Assert.Equal(home, guard.transform.position);
            s.Wait(2.5f);
            Assert.True(guard.transform.position.x > -5.9f && Shown(guard, "Walk"));
        }

        [Fact]
        public void TappedMirrorShowsOneFaceForFourSecondsAndHatlessPetsGetCrowns()
        {
            TownScene s = new TownScene();
            ActionAreaAttach pool = Area<ActionAreaAttach>(s, -6, 3, 3);
            ItemDraggable[] crowns = { Item<ItemDraggable>(s, "Crown", -7, 3, pool.transform),
                Item<ItemDraggable>(s, "Crown", -5, 3, pool.transform) };
            TownScene.Set(pool, "possessedObjects", new List<SaveableObject>(crowns));
            FairytaleRideMagicMirror mirror = Mirror(s, pool);
            ItemPet cat = Pet(s, "Cat", -2);
            ItemPet dog = Pet(s, "Dog", 0);
            s.Start();

            s.Tap(P(6, 2));
            s.Tap(P(6, 2));
            Assert.Single(s.Sounds, "FairyTailRide_Mirror_Appear");
            Assert.True(Shown(mirror, "Glow"));
            Assert.Single(mirror.GetComponentsInChildren<FairytaleRideAnimationHelper>(), f => Shown(f, "Root"));
            s.Wait(4.5f);
            Assert.Equal("FairyTailRide_Mirror_Disappear", s.Sounds[1]);
            Assert.False(Shown(mirror, "Glow"));
            Assert.True(mirror.GetComponent<BoxCollider2D>().enabled);

            s.Drag(P(-2, -4), P(6, -2));
            s.Drag(P(6, -2), P(6.3f, -2.2f));
            s.Drag(P(0, -4), P(5.2f, -2));
            Assert.Same(cat.HatArea, crowns[0].CurrentArea);
            Assert.Same(dog.HatArea, crowns[1].CurrentArea);
            Assert.Empty(pool.PossessedObjects);
        }

        [Fact]
        public void HarpTouchesSwitchHarpMusicNotesAndPlaying()
        {
            TownScene s = new TownScene();
            PetsMusicPlayer music = s.Add<PetsMusicPlayer>("Music");
            Wire(music, "sceneMusic", "FairyTailRide_Music_Loop", "harpMusic", "FairyTailRide_Harp_Loop");
            FairytaleRideHarp harp = s.Add<FairytaleRideHarp>("Harp", 2, 0);
            TownScene.Collider(harp, 2, 3);
            StreetSVGAnimator strings = Anim(s, "Strings", 4, harp.transform);
            Wire(harp, "receiver", harp.gameObject.AddComponent<DPRaycastReceiver>(), "playAnimation", new[] { strings });
            EffectController[] notes = { s.Add<EffectController>("Notes", 2, 1, harp.transform),
                s.Add<EffectController>("Notes", 1, 1, harp.transform) };
            s.Start();
            Assert.Equal(new[] { "FairyTailRide_Harp_Loop" }, Playing(s));
            Assert.True(notes[0].isPlaying() && notes[1].isPlaying() && strings.isPlaying);

            s.Tap(P(2, 0));
            Assert.Equal(new[] { "FairyTailRide_Music_Loop" }, Playing(s));
            Assert.False(notes[0].isPlaying() || notes[1].isPlaying() || strings.isPlaying);
            Assert.Same(strings.Frames[3], strings.SvgRender.vectorGraphics);

            s.Tap(P(2, 0));
            Assert.Equal(new[] { "FairyTailRide_Harp_Loop" }, Playing(s));
            Assert.True(notes[1].isPlaying() && strings.isPlaying);
        }

        private static Vector3 P(float x, float y)
        {
            return new Vector3(x, y, 0f);
        }

        private static List<string> Playing(TownScene s)
        {
            return s.Manager.SoundPlayer.Records.FindAll(r => r.IsPlaying).ConvertAll(r => r.Name);
        }

        /// <summary>Whether the named child (or the object itself) is active and its renderer, if any, on.</summary>
        private static bool Shown(Component c, string child)
        {
            Transform t = c.name == child ? c.transform : c.transform.Find(child);
            SVGRenderer r = t.GetComponent<SVGRenderer>();
            return t.gameObject.activeSelf && (r == null || r.enabled);
        }

        private static void Wire(object target, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                TownScene.Set(target, (string)pairs[i], pairs[i + 1]);
            }
        }

        private static StreetSVGAnimator Anim(TownScene s, string name, int frames, Transform parent)
        {
            StreetSVGAnimator a = s.Add<StreetSVGAnimator>(name, parent.position.x, parent.position.y, parent);
            a.gameObject.AddComponent<SVGRenderer>();
            SVGAsset[] art = new SVGAsset[frames];
            for (int i = 0; i < frames; i++)
            {
                art[i] = ScriptableObject.CreateInstance<SVGAsset>();
            }
            TownScene.Set(a, "frames", art);
            return a;
        }

        private static T Area<T>(TownScene s, float x, float y, float width, Transform parent = null) where T : ActionAreaAttach
        {
            T area = s.Add<T>(typeof(T).Name, x, y, parent);
            TownScene.Collider(area, width, 2);
            return area;
        }

        private static T Item<T>(TownScene s, string name, float x, float y, Transform parent = null) where T : ItemDraggable
        {
            T item = s.Add<T>(name, x, y, parent);
            TownScene.Collider(item, 1, 1);
            item.gameObject.AddComponent<SVGRenderer>();
            item.gameObject.AddComponent<DPDrag2D>();
            return item;
        }

        /// <summary>A pet at (x, -4) with a hat slot five units above it.</summary>
        private static ItemPet Pet(TownScene s, string name, float x)
        {
            ItemPet pet = Item<ItemPet>(s, name, x, -4);
            TownScene.Set(pet, "hatArea", Area<ActionAreaAttachSlot>(s, x, 1, 1, pet.transform));
            return pet;
        }

        /// <summary>The spell book at BookSpot: tap, drag, open and read animations, sign, sparks.</summary>
        private static FairytaleRideSpellBook Book(TownScene s, params ActionAreaAttach[] flyAreas)
        {
            FairytaleRideSpellBook book = s.Add<FairytaleRideSpellBook>("SpellBook", BookSpot.x, BookSpot.y);
            TownScene.Collider(book, 2, 2);
            book.gameObject.AddComponent<SortingGroup>();
            FairytaleRideSpellBookEffect effect = s.Add<FairytaleRideSpellBookEffect>("Effect", BookSpot.x, 1, book.transform);
            Wire(effect, "effects", new[] { s.Add<EffectController>("Sparks", BookSpot.x, 1, effect.transform) },
                "effectRenderer", new[] { effect.gameObject.AddComponent<SVGRenderer>() },
                "effectAsset", Anim(s, "Signs", 2, book.transform).Frames);
            Wire(book, "bookLoopEffect", effect, "canFlyArea", flyAreas, "floatParentTransform", s.Add("Float", 0, 1).transform,
                "touchEvent", book.gameObject.AddComponent<DPTapChecker>(), "drag2D", book.gameObject.AddComponent<DPDrag2D>(),
                "openBookAnimation", Anim(s, "Open", 6, book.transform), "readBookAnimation", Anim(s, "Read", 6, book.transform));
            return book;
        }

        /// <summary>A guard at (-6, 3) walking 1 s to a post at (-3, 3).</summary>
        private static FairytaleRideGuard Guard(TownScene s, FairytaleRideSpellBook book)
        {
            FairytaleRideGuard guard = s.Add<FairytaleRideGuard>("Guard", -6, 3);
            StreetSVGAnimator walk = Anim(s, "Walk", 12, guard.transform);
            walk.loops = 2;
            Wire(guard, "guardMoveAnimation", walk, "guardHitAnimation", Anim(s, "Hit", 6, guard.transform),
                "guardBackStandAnimation", Anim(s, "Turn", 6, guard.transform), "targetPoint", s.Add("Post", -3, 3).transform,
                "spellBook", book, "target", guard.transform);
            return guard;
        }

        /// <summary>The mirror at (6, 2): two faces, a hidden glow, a pet hover area at (6, -2).</summary>
        private static FairytaleRideMagicMirror Mirror(TownScene s, ActionAreaAttach crownPool = null)
        {
            FairytaleRideMagicMirror mirror = s.Add<FairytaleRideMagicMirror>("Mirror", 6, 2);
            TownScene.Collider(mirror, 2, 2);
            GameObject glow = s.Add("Glow", 6, 2, mirror.transform);
            glow.SetActive(false);
            FairytaleRideAnimationHelper[] faces = new FairytaleRideAnimationHelper[2];
            for (int i = 0; i < faces.Length; i++)
            {
                faces[i] = s.Add<FairytaleRideAnimationHelper>("Face" + i, 6, 2, mirror.transform);
                GameObject root = s.Add("Root", 6, 2, faces[i].transform);
                root.SetActive(false);
                Wire(faces[i], "animationRoot", root, "SVGAnimation", new[] { Anim(s, "Smile", 4, root.transform) },
                    "appearSVG", new[] { root.AddComponent<SVGRenderer>() },
                    "disappearSVG", new[] { faces[i].gameObject.AddComponent<SVGRenderer>() });
            }
            Wire(mirror, "petHover", Area<ActionAreaAttachHover>(s, 6, -2, 2, mirror.transform), "crownPool", crownPool,
                "randomAnimation", faces, "tapChecker", mirror.gameObject.AddComponent<DPTapChecker>(), "effect", glow);
            return mirror;
        }
    }
}
