/*
 * Builds parts of the fairytale ride in a TownScene, fills each component's fields by name with
 * Set, calls Start, and then taps, drags and waits. The checks cover sounds, parents, positions
 * and which named children are shown. The helpers at the end make the shared props: the spell book
 * at BookSpot, a guard, the mirror with two faces, and pets with hat slots. Opening the book with
 * a tap at BookSpot is the switch most props react to: shelf items float, decor animates, the
 * cauldron closes, the fly book flies and guards loop. A second tap undoes all of these. Shown is
 * the common check for what is visible.
 */
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The fairytale ride's spell book and the props it stirs, the throne, guards, mirror and harp.
    /// </summary>
    public class FairytaleRideBookAndThroneTests
    {
        /// <summary>
        /// Every book is placed here, and taps at this point open and close it.
        /// </summary>
        private static readonly Vector3 BookSpot = V(-5, 0);

        [Fact]
        public void TappedBookLiftsShelfItemsWhileOpenAndSlidesBackAfterADrag()
        {
            TownScene s = new TownScene();
            // The last two arguments size the area at 5 by 2, so the drops at x 2.5, 4 and 5.5
            // below all land on it; it is passed to Book as the area whose items may float.
            ActionAreaAttach shelf = s.Area<ActionAreaAttach>(null, 4, 0, null, 5, 2);
            FairytaleRideSpellBook book = Book(s, shelf);
            ItemDraggable cup = s.Item<ItemDraggable>("Cup", 0, -3);
            ItemDraggable hat = s.Item<ItemDraggable>("Hat", 2, -3);
            Animal frog = s.Item<Animal>("Frog", 4, -3);
            s.Start();
            // The cup, the hat and the frog, which is an Animal rather than a plain item, are all
            // on the shelf before the book opens.
            s.Drag(V(0, -3), V(2.5f, 0));
            s.Drag(V(2, -3), V(4, 0));
            s.Drag(V(4, -3), V(5.5f, 0));

            s.Tap(BookSpot);
            Assert.Equal(new[] { "FairyTailRide_Spellbook_Open", "FairyTailRide_Spellbook_Spells" }, s.Sounds);
            // After 2.5 s the plain items have been moved under Float, raised above y 0.4 and
            // drawn at order 100. The frog stays on the shelf at y 0, and the book shows Read
            // instead of Open while its sparks play.
            s.Wait(2.5f);
            Assert.Equal("Float", cup.transform.parent.name);
            Assert.True(cup.transform.position.y > 0.4f && hat.transform.position.y > 0.4f && cup.GetOrderInLayer() == 100);
            Assert.Same(shelf.transform, frog.transform.parent);
            Assert.Equal(0f, frog.transform.position.y, 3);
            Assert.True(Shown(book, "Read") && !Shown(book, "Open") && Shown(book, "Effect"));
            Assert.True(book.GetComponentInChildren<EffectController>().isPlaying());

            // The hat is dragged off while floating. On the next tap it is not pulled back, while
            // the cup returns to the shelf at y 0.
            s.Drag(hat.transform.position, V(0, -3));
            s.Tap(BookSpot);
            s.Wait(1f);
            // Close is second to last, so one more sound follows it within that second.
            Assert.Equal("FairyTailRide_Spellbook_Close", s.Sounds[s.Sounds.Count - 2]);
            Assert.Same(shelf.transform, cup.transform.parent);
            Assert.Equal(0f, cup.transform.position.y, 3);
            Assert.True(hat.transform.position == V(0, -3));
            Assert.True(Shown(book, "Open") && !Shown(book, "Read") && !Shown(book, "Effect"));
            // Once the book is closed, no EffectController is found under it, since Effect is
            // hidden.
            Assert.Null(book.GetComponentInChildren<EffectController>());

            // The book can be dragged, but it ends back at BookSpot.
            s.Drag(BookSpot, V(-2, 2));
            Assert.Equal(BookSpot, book.transform.position);
        }

        [Fact]
        public void OpenBookAnimatesDecorClosesCauldronAndFliesTheFlyBook()
        {
            TownScene s = new TownScene();
            FairytaleRideSpellBook book = Book(s);
            // The decor holds a Unity Animation clip and an SVG animator; both start when the book
            // opens and stop when it closes.
            FairytaleRideAnimationForSpellBook deco = s.Add<FairytaleRideAnimationForSpellBook>("Deco", 0, 4);
            Animation sway = Clips(deco.gameObject, 10f, "Sway");
            StreetSVGAnimator glow = s.Animator("Glow", 60, deco.transform);
            Set(deco, "spellBook", book, "unityAnimation", sway, "SVGAnimation", glow);
            FairytaleRideCauldron pot = s.Add<FairytaleRideCauldron>("Cauldron", 4, -2);
            // The cauldron's attach area is its child at the same point, and the cauldron's one
            // bubble animator is checked for scale after Start.
            FairytaleRideCauldronArea potArea = s.Area<FairytaleRideCauldronArea>(null, 4, -2, pot.transform);
            StreetSVGAnimator bubble = s.Animator("Bubble", 4, pot.transform);
            Set(pot, "bubblesAnimation", new[] { bubble }, "attachArea", potArea, "spellBook", book);
            FairytaleRideFlyBook fly = s.Add<FairytaleRideFlyBook>("FlyBook", 0, 2);
            // A 6 by 2 collider around (0, 2) bounds where the fly book may move.
            BoxCollider2D sky = Collider(s.Add("Sky", 0, 2).transform, 6, 2);
            Set(fly, "bookIdleAnimation", s.Animator("Idle", 4, fly.transform), "bookFlyAnimation", s.Animator("Fly", 4, fly.transform),
                "area", sky, "spellBook", book);
            ItemDraggable pebble = s.Item<ItemDraggable>("Pebble", 0, -3);
            s.Start();
            // Start leaves the bubble scaled between 0.5 and 1 on x.
            Assert.InRange(bubble.transform.localScale.x, 0.5f, 1f);

            s.Tap(BookSpot);
            Assert.True(sway.isPlaying && glow.isPlaying);
            // While the book is open the cauldron area's collider is off, so the pebble dropped on
            // it next stays free.
            Assert.False(potArea.GetComponent<Collider2D>().enabled);
            Assert.True(Shown(fly, "Fly") && !Shown(fly, "Idle"));
            s.Drag(V(0, -3), V(4, -2));
            Assert.Null(pebble.transform.parent);
            Vector3 flown = fly.transform.position;
            // The fly book has left x 0 but stays inside the sky collider's bounds.
            Assert.True(flown.x != 0 && sky.bounds.Contains(flown));

            s.Tap(BookSpot);
            // Closing stops both decor animations, rewinds Sway to time 0 and puts the fly book
            // back on Idle.
            Assert.False(sway.isPlaying || glow.isPlaying);
            Assert.Equal(0f, sway["Sway"].time);
            Assert.True(Shown(fly, "Idle") && !Shown(fly, "Fly"));
            // Read after closing; the fly book must not move while the pebble goes into the now
            // open cauldron area.
            flown = fly.transform.position;
            s.Drag(V(4, -2), V(4.3f, -2.2f));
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
            FairytaleRideThroneSeatArea throne = s.Area<FairytaleRideThroneSeatArea>(null, 3, -3);
            EffectController rays = s.Add<EffectController>("Rays", 3, -1);
            // The throne reaches the mirror, the sunray effect and the guard list through these
            // fields.
            Set(throne, "magicMirror", mirror, "sunrayEffect", rays, "guardsAnimation", new[] { guard });
            Animal frog = s.Item<Animal>("Frog", 0, -4);
            ItemDraggable cup = s.Item<ItemDraggable>("Cup", -2, -4);
            ItemPet cat = Pet(s, "Cat", 1);
            s.Start();

            // Seating the frog, an Animal, starts the rays and plays the rejoice sound.
            s.Drag(V(0, -4), V(3, -3));
            Assert.True(rays.isPlaying());
            Assert.Contains("FairyTailRide_Throne_GloriousRejoice", s.Sounds);
            // The cup dropped on the occupied throne is left free.
            s.Drag(V(-2, -4), V(3.3f, -3.3f));
            Assert.Null(cup.transform.parent);
            // The guard's target point and its starting point, both set up in Guard.
            Vector3 post = V(-3, 3), home = V(-6, 3);
            // By 2.5 s the guard has stopped and turned without the hit animation, and the mirror
            // stays dark for an Animal that is not a pet.
            s.Wait(2.5f);
            Assert.Contains("FairyTailRide_Armor_Stop", s.Sounds);
            Assert.True(Shown(guard, "Turn") && !Shown(guard, "Hit") && !Shown(mirror, "Glow"));
            s.Wait(3f);
            Assert.Equal(post, guard.transform.position);

            // Taking the frog off stops the rays, and within 4 s the guard is back home.
            s.Drag(frog.transform.position, V(0, -4));
            Assert.False(rays.isPlaying());
            s.Wait(4f);
            Assert.Equal(home, guard.transform.position);

            // A pet on the throne lights the mirror and the rays and turns off the mirror's
            // collider, but the guard stays home.
            s.Drag(V(1, -4), V(3, -3));
            Assert.True(Shown(mirror, "Glow") && rays.isPlaying());
            Assert.False(mirror.GetComponent<BoxCollider2D>().enabled);
            // Taking the pet off turns the collider back on and hides the glow.
            s.Drag(cat.transform.position, V(1, -4));
            Assert.True(mirror.GetComponent<BoxCollider2D>().enabled);
            Assert.False(Shown(mirror, "Glow"));
            Assert.Equal(home, guard.transform.position);

            // The open book sends the guard on a loop: at its post after 1.1 s, home again 6.5 s
            // later, and walking out 2.5 s after that.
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
            // A 3 by 2 area at (-6, 3) used as the crown pool.
            ActionAreaAttach pool = s.Area<ActionAreaAttach>(null, -6, 3, null, 3, 2);
            ItemDraggable[] crowns = { s.Item<ItemDraggable>("Crown", -7, 3, pool.transform),
                s.Item<ItemDraggable>("Crown", -5, 3, pool.transform) };
            // Filling possessedObjects directly makes the pool hold both crowns from Start without
            // any drag.
            Set(pool, "possessedObjects", new List<SaveableObject>(crowns));
            FairytaleRideMagicMirror mirror = Mirror(s, pool);
            ItemPet cat = Pet(s, "Cat", -2);
            ItemPet dog = Pet(s, "Dog", 0);
            s.Start();

            // The second tap comes while a face is showing and has no effect, so the appear sound
            // plays only once.
            s.Tap(V(6, 2));
            s.Tap(V(6, 2));
            Assert.Single(s.Sounds, "FairyTailRide_Mirror_Appear");
            Assert.True(Shown(mirror, "Glow"));
            // Exactly one of the two faces has its Root shown.
            Assert.Single(mirror.GetComponentsInChildren<FairytaleRideAnimationHelper>(), f => Shown(f, "Root"));
            // After 4.5 s, past the four seconds a face is shown, the disappear sound has played
            // second, the glow is hidden and the mirror's collider is on again.
            s.Wait(4.5f);
            Assert.Equal("FairyTailRide_Mirror_Disappear", s.Sounds[1]);
            Assert.False(Shown(mirror, "Glow"));
            Assert.True(mirror.GetComponent<BoxCollider2D>().enabled);

            // Both pets are dropped in the hover area around (6, -2). Each gets a crown from the
            // pool in its hat slot, the first crown going to the first pet, until the pool is
            // empty.
            s.Drag(V(-2, -4), V(6, -2));
            s.Drag(V(6, -2), V(6.3f, -2.2f));
            s.Drag(V(0, -4), V(5.2f, -2));
            Assert.Same(cat.HatArea, crowns[0].CurrentArea);
            Assert.Same(dog.HatArea, crowns[1].CurrentArea);
            Assert.Empty(pool.PossessedObjects);
        }

        [Fact]
        public void HarpTouchesSwitchHarpMusicNotesAndPlaying()
        {
            TownScene s = new TownScene();
            PetsMusicPlayer music = s.Add<PetsMusicPlayer>("Music");
            // The names of the two loops the music player switches between.
            Set(music, "sceneMusic", "FairyTailRide_Music_Loop", "harpMusic", "FairyTailRide_Harp_Loop");
            FairytaleRideHarp harp = s.Add<FairytaleRideHarp>("Harp", 2, 0);
            StreetSVGAnimator strings = s.Animator("Strings", 4, harp.transform);
            // The harp hears touches through the DPRaycastReceiver made by Touch, which the taps
            // at (2, 0) hit.
            Set(harp, "receiver", Touch<DPRaycastReceiver>(harp, 2, 3), "playAnimation", new[] { strings });
            EffectController[] notes = { s.Add<EffectController>("Notes", 2, 1, harp.transform),
                s.Add<EffectController>("Notes", 1, 1, harp.transform) };
            // Initialized once more by the scene: it still starts playing.
            harp.Initialize();
            s.Start();
            // At Start the harp is on: only the harp loop plays, with both note effects and the
            // strings.
            Assert.Equal(new[] { "FairyTailRide_Harp_Loop" }, s.Playing);
            Assert.True(notes[0].isPlaying() && notes[1].isPlaying() && strings.isPlaying);

            s.Tap(V(2, 0));
            // A tap turns the harp off: the scene loop replaces the harp loop, everything stops,
            // and the strings are left showing Frames[3].
            Assert.Equal(new[] { "FairyTailRide_Music_Loop" }, s.Playing);
            Assert.False(notes[0].isPlaying() || notes[1].isPlaying() || strings.isPlaying);
            Assert.Same(strings.Frames[3], strings.SvgRender.vectorGraphics);

            s.Tap(V(2, 0));
            // A second tap switches the harp back on; of the notes, only notes[1] is checked.
            Assert.Equal(new[] { "FairyTailRide_Harp_Loop" }, s.Playing);
            Assert.True(notes[1].isPlaying() && strings.isPlaying);
        }

        /// <summary>Whether the named child (or the object itself) is active and its renderer, if any, on.</summary>
        private static bool Shown(Component c, string child)
        {
            // When the component's own name matches, the object itself is checked; otherwise the
            // child is looked up by name with Find.
            Transform t = c.name == child ? c.transform : c.transform.Find(child);
            SVGRenderer r = t.GetComponent<SVGRenderer>();
            // activeSelf is the object's own flag, so an inactive parent does not make this false;
            // an active object without an SVGRenderer counts as shown.
            return t.gameObject.activeSelf && (r == null || r.enabled);
        }

        /// <summary>A pet at (x, -4) with a hat slot five units above it.</summary>
        private static ItemPet Pet(TownScene s, string name, float x)
        {
            ItemPet pet = s.Item<ItemPet>(name, x, -4);
            // The hat slot is a child of the pet, so it moves with it; the mirror test reads it
            // back as HatArea.
            Set(pet, "hatArea", s.Area<ActionAreaAttachSlot>(null, x, 1, pet.transform, 1, 2));
            return pet;
        }

        /// <summary>The spell book at BookSpot: tap, drag, open and read animations, sign, sparks.</summary>
        private static FairytaleRideSpellBook Book(TownScene s, params ActionAreaAttach[] flyAreas)
        {
            // Made as an area, so the book has a collider at BookSpot for the taps and drags.
            FairytaleRideSpellBook book = s.Area<FairytaleRideSpellBook>("SpellBook", BookSpot.x, BookSpot.y);
            book.gameObject.AddComponent<SortingGroup>();
            FairytaleRideSpellBookEffect effect = s.Add<FairytaleRideSpellBookEffect>("Effect", BookSpot.x, 1, book.transform);
            Set(effect, "effects", new[] { s.Add<EffectController>("Sparks", BookSpot.x, 1, effect.transform) },
                "effectRenderer", new[] { effect.gameObject.AddComponent<SVGRenderer>() },
                "effectAsset", s.Animator("Signs", 2, book.transform).Frames);
            // flyAreas is empty when no shelf is passed; the Float object at (0, 1) is where
            // floating items are moved, as the first test checks by name.
            Set(book, "bookLoopEffect", effect, "canFlyArea", flyAreas, "floatParentTransform", s.Add("Float", 0, 1).transform,
                "touchEvent", book.gameObject.AddComponent<DPTapChecker>(), "drag2D", book.gameObject.AddComponent<DPDrag2D>(),
                "openBookAnimation", s.Animator("Open", 6, book.transform), "readBookAnimation", s.Animator("Read", 6, book.transform));
            return book;
        }

        /// <summary>A guard at (-6, 3) walking 1 s to a post at (-3, 3).</summary>
        private static FairytaleRideGuard Guard(TownScene s, FairytaleRideSpellBook book)
        {
            FairytaleRideGuard guard = s.Add<FairytaleRideGuard>("Guard", -6, 3);
            StreetSVGAnimator walk = s.Animator("Walk", 12, guard.transform);
            walk.loops = 2;
            // target is the guard's own transform, so the guard object itself moves between home
            // and Post.
            Set(guard, "guardMoveAnimation", walk, "guardHitAnimation", s.Animator("Hit", 6, guard.transform),
                "guardBackStandAnimation", s.Animator("Turn", 6, guard.transform), "targetPoint", s.Add("Post", -3, 3).transform,
                "spellBook", book, "target", guard.transform);
            return guard;
        }

        /// <summary>The mirror at (6, 2): two faces, a hidden glow, a pet hover area at (6, -2).</summary>
        private static FairytaleRideMagicMirror Mirror(TownScene s, ActionAreaAttach crownPool = null)
        {
            FairytaleRideMagicMirror mirror = s.Area<FairytaleRideMagicMirror>("Mirror", 6, 2);
            GameObject glow = s.Add("Glow", 6, 2, mirror.transform);
            // The glow starts inactive, so Shown reports it off until a face is shown.
            glow.SetActive(false);
            FairytaleRideAnimationHelper[] faces = new FairytaleRideAnimationHelper[2];
            for (int i = 0; i < faces.Length; i++)
            {
                faces[i] = s.Add<FairytaleRideAnimationHelper>("Face" + i, 6, 2, mirror.transform);
                GameObject root = s.Add("Root", 6, 2, faces[i].transform);
                // Each face's Root starts inactive and holds the Smile animator and the appear
                // renderer; the disappear renderer sits on the face itself.
                root.SetActive(false);
                Set(faces[i], "animationRoot", root, "SVGAnimation", new[] { s.Animator("Smile", 4, root.transform) },
                    "appearSVG", new[] { root.AddComponent<SVGRenderer>() },
                    "disappearSVG", new[] { faces[i].gameObject.AddComponent<SVGRenderer>() });
            }
            // crownPool is null unless a pool is passed; only the crown test passes one.
            Set(mirror, "petHover", s.Area<ActionAreaAttachHover>(null, 6, -2, mirror.transform), "crownPool", crownPool,
                "randomAnimation", faces, "tapChecker", mirror.gameObject.AddComponent<DPTapChecker>(), "effect", glow);
            return mirror;
        }
    }
}
