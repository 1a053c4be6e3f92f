/*
 * Each test builds its own TownScene, adds the fixture and its parts, and wires their fields by
 * name with Set before calling s.Start. It then drives the fixture with finger drags, taps and
 * Wait frame steps. Checks cover which items an area possesses, renderer and animation state,
 * positions, and the ordered list of sounds in s.Sounds. The private helpers at the end build the
 * common pieces: pets with hidden mud art, food already held by an area, baking moulds with a
 * small spot, and ice-cream balls with hidden syrup art. Because every test makes a new scene,
 * nothing is shared between tests.
 */
using System;
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.General;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The jobs of the pet resort and the pets cafe, driven by fingers and frame steps.
    /// </summary>
    public class PetResortAndCafeTests
    {
        /// <summary>
        /// The mud pool's floor: an attach area of a kind the diving board does not skip.
        /// </summary>
        private sealed class MudFloor : ActionAreaAttach
        {
        }

        [Fact]
        public void OvenBakesTheMouldsOnceTheDoorIsShutAndOpensASecondLater()
        {
            TownScene s = new TownScene();
            PetResortCakeOven oven = s.Add<PetResortCakeOven>("Oven");
            PetResortOvenBakeCakeArea slot = s.Area<PetResortOvenBakeCakeArea>(null, 0, 0, oven.transform, 3);
            // The slot takes at most two moulds, which is exactly the cake mould and the cupcake
            // mould dragged in later.
            Set(slot, "maxItems", 2, "itemSortingOrder", 5);
            // The two pools each hold one food item from the start (see Food). Baking has to move
            // those items onto the moulds' spots.
            ActionAreaAttach bigPool = s.Area<ActionAreaAttach>(null, 6, 3, null, 1);
            ActionAreaAttach cupPool = s.Area<ActionAreaAttach>(null, 6, -3, null, 1);
            ItemConsumable cake = Food(s, bigPool);
            ItemConsumable cupcake = Food(s, cupPool);
            DPRaycastReceiver button = s.Area<DPRaycastReceiver>("Bake", 0, -3, null, 1);
            DoorMechanism door = s.Add<DoorMechanism>("Door", 0, 2);
            BoxCollider2D doorCollider = Collider(door, 1, 1);
            SVGRenderer fire = s.Add<SVGRenderer>("Fire", 0, 1);
            fire.enabled = false;
            Set(oven, "bakeAreaSlot", slot, "bigCakePoolArea", bigPool, "cupCakePoolArea", cupPool, "bakeButton", button,
                "ovenDoor", door, "bakeingSVG", fire, "openOvenDoorCollider", doorCollider);
            ActionAreaAttach cakeSpot, cupSpot, fullSpot;
            ItemDraggable mould = Mould<PetsResortCakeMoldTool>(s, -6, 0, CakeToolTypeEnum.CakeMold, out cakeSpot);
            ItemDraggable cup = Mould<PetsResortCupcakeMoldTool>(s, -4, 0, CakeToolTypeEnum.CupcakeMole, out cupSpot);
            // This third mould's spot is filled with food at once (the next line). It stands for a
            // mould that is already full.
            Mould<PetsResortCupcakeMoldTool>(s, -2, -2, CakeToolTypeEnum.CupcakeMole, out fullSpot);
            Food(s, fullSpot);
            s.Start();
            // The hookup is made after Start. Every toggle of the door, including the toggles made
            // by the oven itself, calls the oven's open or close handler.
            door.OnDoorToggle += open => (open ? (Action)oven.OpenOvenDoor : oven.CloseOvenDoor)();

            door.ToggleDoor(true, true);
            // Drags the already-filled mould toward the slot and drops it at (1.4,-1.4), inside
            // the slot's area. The next assert shows it was refused, because only the two empty
            // moulds end up in the slot.
            s.Drag(V(-1.6f, -2.4f), V(1.4f, -1.4f));
            s.Drag(V(-6, 0), Vector3.zero);
            s.Drag(V(-4, 0), Vector3.zero);
            Assert.Equal(new SaveableObject[] { mould, cup }, slot.PossessedObjects);
            // Pressing bake while the door is open lights no fire and adds no sound, as the sound
            // list checked below shows.
            s.Tap(V(0, -3));
            Assert.False(fire.enabled);

            // Once the door is shut, the same tap starts the bake. The fire shows and the door
            // collider is disabled, so the door cannot be opened mid-bake.
            door.ToggleDoor(false, true);
            s.Tap(V(0, -3));
            Assert.True(fire.enabled);
            Assert.False(doorCollider.enabled);
            // A second later the bake has ended: the fire is off, the collider is back, and the
            // final General_Door_Open shows the oven reopened the door by itself.
            s.Wait(1f);
            Assert.Equal(new[] { "General_Door_Open", "General_Door_Close", "General_Oven_On", "General_Door_Open" }, s.Sounds);
            Assert.False(fire.enabled);
            Assert.True(doorCollider.enabled);
            // The bake moves each pool's food onto the matching mould's spot and sets the cake's
            // art to art0 with its collider enabled.
            Assert.Equal(new SaveableObject[] { cake }, cakeSpot.PossessedObjects);
            Assert.Equal(new SaveableObject[] { cupcake }, cupSpot.PossessedObjects);
            Assert.Equal("art0", cake.GetComponent<SVGRenderer>().vectorGraphics.name);
            Assert.True(cake.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void DoorTreeRollsIdleAnimationsUntilMadeHappyThenTurnsLeftAndRight()
        {
            TownScene s = new TownScene();
            PetResortDoorTree tree = s.Add<PetResortDoorTree>("Tree");
            string[] names = { "earAnimation", "turnLeftAnimation", "turnRightAnimation", "riseHandAnimation", "realeseHandAnimation" };
            StreetSVGAnimator[] anims = new StreetSVGAnimator[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Each of the five animations gets six frames named art0..art5, and the loop
                // assigns each one to the tree field of the same name.
                anims[i] = s.Animator(names[i], 6, tree.transform, "art");
                Set(tree, names[i], anims[i]);
            }
            SVGRenderer normal = s.Add<SVGRenderer>("Normal", 0, 0, tree.transform);
            Set(tree, "normalSVG", normal);
            s.Start();
            Assert.True(normal.enabled);
            Assert.False(Array.Exists(anims, a => a.SvgRender.enabled));

            // After about five idle seconds, an idle turn-left plays and the normal art is hidden.
            // Half a second later the normal art is back.
            s.Wait(5.1f);
            Assert.True(anims[1].isPlaying && anims[1].SvgRender.enabled && !normal.enabled);
            s.Wait(0.5f);
            Assert.True(normal.enabled);

            // Making the tree happy plays the cat tree sound and a turn-left at once. After 0.3 s
            // it switches to a turn-right, which stays shown even six seconds later.
            tree.PlayHappyAnimation();
            Assert.Equal(new[] { "PetResort_CatTree_Animate" }, s.Sounds);
            Assert.True(anims[1].isPlaying && anims[1].SvgRender.enabled);
            s.Wait(0.3f);
            Assert.True(anims[2].isPlaying && anims[2].SvgRender.enabled && !anims[1].SvgRender.enabled);
            s.Wait(6f);
            Assert.True(anims[2].SvgRender.enabled);

            // Putting the tree back in state 0 brings back the idle cycle. By the next idle tick,
            // the happy turn-right has been hidden.
            tree.SetTreeState(0);
            s.Wait(5.1f);
            Assert.False(anims[2].SvgRender.enabled);

            // Made happy during an idle turn-left, then after an ear twitch: only the happy turns show.
            s.Wait(5f);
            Assert.True(anims[1].isPlaying);
            tree.PlayHappyAnimation();
            s.Wait(0.3f);
            Assert.True(anims[2].SvgRender.enabled && !anims[1].SvgRender.enabled && !normal.enabled);
            tree.SetTreeState(0);
            s.Wait(5.1f);
            // This idle pick was the ear animation. Making the tree happy hides it immediately.
            Assert.True(anims[0].SvgRender.enabled);
            tree.PlayHappyAnimation();
            Assert.False(anims[0].SvgRender.enabled);
        }

        [Fact]
        public void PetJumpsOffTheBoardIntoTheMudPoolUnlessTakenAwayMidJump()
        {
            TownScene s = new TownScene();
            PetResortMudPool mudPool = s.Add<PetResortMudPool>("MudPool", -3, -2);
            // The pool's floor is a MudFloor, so the diving board hands jumping pets to it.
            MudFloor floor = s.Area<MudFloor>(null, -3, -2, mudPool.transform, 3);
            Set(mudPool, "poolArea", floor);
            PetResortJumpToMudPoolArea board = s.Area<PetResortJumpToMudPoolArea>(null, 3, 2);
            Transform root = s.Add("JumpRoot", 3, 2, board.transform).transform;
            // The jumper sits under the jump root at the pool's position, and its MudPoolJump clip
            // lasts 2 s. Dropping a pet on the board reparents the pet under this transform, as
            // the first assert shows.
            Animation jump = Clips(s.Add("Jumper", -3, -2, root), 2f, "MudPoolJump");
            // The board's wobble has six frames, and art5 is the last of them.
            StreetSVGAnimator boardWobble = Animator(s.Add("Board", 0, 0, board.transform), 6, "art");
            Set(board, "jumpRoot", root, "jumpAnimation", jump, "boardAnimation", boardWobble);
            ItemPet pet = Pet(s, "Pet", 6, -2);
            ItemPet other = Pet(s, "Other", 6, -4);
            ItemDraggable toy = s.Item<ItemDraggable>("Toy", 6, 4);
            s.Start();

            // A drop on the board starts the jump at once. Dragging the pet off mid-jump stops the
            // clip, and two seconds later the pet is still where it was dropped, with nothing in
            // the pool.
            s.Drag(V(6, -4), V(3, 2));
            Assert.Same(jump.transform, other.transform.parent);
            Assert.True(jump.IsPlaying("MudPoolJump"));
            s.Drag(other.transform.position, V(6, 2));
            Assert.False(jump.isPlaying);
            s.Wait(2f);
            Assert.Empty(floor.PossessedObjects);
            Near(V(6, 2), other.transform.position);

            // Dropping the pet on the board plays the wobble to its last frame. By 1.5 s the pet
            // is in the pool floor's possession and its mud art shows. The pet that was pulled out
            // earlier stays clean.
            s.Drag(V(6, -2), V(3, 2));
            Assert.Equal(new SaveableObject[] { pet }, board.PossessedObjects);
            Assert.Equal("art5", boardWobble.SvgRender.vectorGraphics.name);
            Assert.False(Muddy(pet));
            s.Wait(1.5f);
            Assert.Equal(new SaveableObject[] { pet }, floor.PossessedObjects);
            Assert.True(Muddy(pet));
            Assert.False(Muddy(other));
            // Each jump plays one diving-board sound, including the jump that was cut short.
            Assert.Equal(new[] { "PoolDeck_Pool_DivingBoard", "PoolDeck_Pool_DivingBoard" }, s.Sounds);

            // A toy dropped straight onto the pool floor is kept there next to the pet, without
            // any jump.
            s.Drag(V(6, 4), V(-2, -2));
            Assert.Equal(new SaveableObject[] { pet, toy }, floor.PossessedObjects);
        }

        [Fact]
        public void PetInTheLitterBoxPoopsWhileAToyJustSitsThere()
        {
            TownScene s = new TownScene();
            PetResortLitterBoxArea box = s.Area<PetResortLitterBoxArea>(null, 0, 0);
            ItemPet pet = Pet(s, "Pet", 4, 0);
            ItemDraggable poop = s.Item<ItemDraggable>("Poop", 0, -4);
            // The poop template is inactive, so it is neither a live item nor returned by
            // FindObjectsOfType. Poops only counts clones of it.
            poop.gameObject.SetActive(false);
            // The poop point sits 0.5 below the pet's centre. That offset moves with the pet, so a
            // pet dropped at (0,0) poops at (0,-0.5).
            Set(pet, "poopPrefab", poop, "poopPoint", s.Add("PoopPoint", 4, -0.5f, pet.transform).transform);
            ItemDraggable toy = s.Item<ItemDraggable>("Toy", -4, 0);
            s.Start();

            // The box accepts a toy but makes no poop for it. The toy is then dragged out before
            // the pet is dropped in.
            s.Drag(V(-4, 0), Vector3.zero);
            Assert.Equal(new SaveableObject[] { toy }, box.PossessedObjects);
            Assert.Empty(Poops());
            s.Drag(Vector3.zero, V(-4, 3));
            s.Drag(V(4, 0), Vector3.zero);
            Near(V(0, -0.5f), Assert.Single(Poops()).transform.position);
        }

        [Fact]
        public void BagTreeRefillsTheTakenBagFromItsPoolUntilThePoolIsEmpty()
        {
            TownScene s = new TownScene();
            PetResortPoopBagTree tree = s.Add<PetResortPoopBagTree>("Tree");
            ActionAreaAttach pool = s.Area<ActionAreaAttach>(null, 6, -3, tree.transform, 1);
            ActionAreaAttachSlot branch = s.Area<ActionAreaAttachSlot>(null, 0, 2, tree.transform, 1);
            ItemDraggable first = s.Item<ItemDraggable>("Bag1", 6, -3, pool.transform);
            ItemDraggable second = s.Item<ItemDraggable>("Bag2", 6, -3, pool.transform);
            // The pool's list is filled directly, so it holds both bags without any drag. Start
            // then moves the first bag onto the branch.
            Set(pool, "possessedObjects", new List<SaveableObject> { first, second });
            Set(tree, "poopBagPool", pool, "poopBagArea", branch);
            s.Start();
            Assert.Equal(new SaveableObject[] { first }, branch.PossessedObjects);

            // Taking the first bag off the branch pulls the second bag from the pool, placed at
            // the branch's position (0,2).
            s.Drag(V(0, 2), V(-4, -2));
            Assert.Equal(new SaveableObject[] { second }, branch.PossessedObjects);
            Near(V(0, 2), second.transform.position);
            // Once the second bag is taken, the pool is empty. A second later the branch is still
            // empty, and the bag stays where it was dropped.
            s.Drag(V(0, 2), V(4, -2));
            s.Wait(1f);
            Assert.Empty(branch.PossessedObjects);
            Near(V(4, -2), second.transform.position);
        }

        [Fact]
        public void SwimmingPoolSplashesItemsThatReachTheWaterAndWashesOffMud()
        {
            TownScene s = new TownScene();
            PetResortSwimmingPool pool = s.Add<PetResortSwimmingPool>("Pool");
            // The pool's own sorting order is 3. The splash created later is checked at 4, one
            // above it.
            pool.gameObject.AddComponent<SVGRenderer>().sortingOrder = 3;
            ActionAreaAttach water = s.Area<ActionAreaAttach>(null, 0, 0, pool.transform, 4);
            HolidaySplashEffect splasher = s.Add<HolidaySplashEffect>("Splasher");
            // The splash template sits away from the pool at (8,8). Set returns its target, so the
            // effect is given a duration of 2 before it is handed to the splasher, along with a
            // lifetime of 3.
            Set(splasher, "effect", Set(s.Add<EffectController>("Splash", 8, 8), "duration", 2f), "lifetime", 3f);
            Set(pool, "swimmingArea", new[] { water }, "effect", splasher);
            ItemPet pet = Pet(s, "Pet", 5, 0);
            pet.LetItemMud();
            ItemDraggable toy = s.Item<ItemDraggable>("Toy", 5, 3);
            s.Start();

            // The toy dropped at (1.5,1.8) is held by the water, but no splash child appears under
            // the pool.
            s.Drag(V(5, 3), V(1.5f, 1.8f));
            Assert.Equal(new SaveableObject[] { toy }, water.PossessedObjects);
            Assert.Empty(pool.GetComponentsInChildren<EffectController>());

            // The pet dropped at (-1,-1) creates one playing splash under the pool. The splash
            // takes the drop's x and y 0, and the drop clears the pet's mud.
            s.Drag(V(5, 0), V(-1, -1));
            EffectController splash = Assert.Single(pool.GetComponentsInChildren<EffectController>());
            Assert.True(splash.isPlaying());
            Near(V(-1, 0), splash.transform.position);
            Assert.Equal(4, splash.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder);
            Assert.False(Muddy(pet));
        }

        [Fact]
        public void FloorTileRingsAndLightsOnATapOrItsLinkThenFades()
        {
            TownScene s = new TownScene();
            PetsCafeFloorBlock tile = s.Add<PetsCafeFloorBlock>("Tile");
            SVGRenderer light = s.Add<SVGRenderer>("Light", 0, 0, tile.transform);
            s.Area<DPTapChecker>("Tap", 0, 0, tile.transform, 1);
            ActionAreaLink link = s.Area<ActionAreaLink>(null, 4, 0);
            ItemDraggable toy = s.Item<ItemDraggable>("Toy", 4, 4);
            Set(tile, "lightRender", light, "linkToTrigger", link);
            s.Start();
            Assert.Equal(0f, light.color.a);

            // The light fades from alpha 0 to full over about half a second. It holds there, is
            // partway faded at 3.7 s, and is back to 0 by 4.0 s.
            s.Tap(Vector3.zero);
            s.Wait(0.5f);
            Assert.Equal(1f, light.color.a);
            s.Wait(3.2f);
            Assert.InRange(light.color.a, 0.01f, 0.99f);
            s.Wait(0.3f);
            Assert.Equal(0f, light.color.a);

            // A toy dropped on the link sets the light to full at once and rings a second bell.
            // The toy itself stays where it was dropped.
            s.Drag(V(4, 4), V(4, 0));
            Assert.Equal(1f, light.color.a);
            Assert.Equal(new[] { "EnchantedCafe_Road_Bell", "EnchantedCafe_Road_Bell" }, s.Sounds);
            Near(V(4, 0), toy.transform.position);
        }

        [Fact]
        public void BushRustlesOnATapAndIgnoresTapsWhileItRustles()
        {
            TownScene s = new TownScene();
            PetsCafeLeaves bush = s.Add<PetsCafeLeaves>("Bush");
            s.Area<DPTapChecker>("Tap", 0, 0, bush.transform, 1);
            Animation rustle = Clips(bush.gameObject, 1f, "Clip");
            EffectController leaves = Set(s.Add<EffectController>("Leaves", 0, 0, bush.transform), "duration", 1f);
            Set(bush, "leavesAnimation", rustle, "leavesPartilce", leaves);
            s.Start();

            s.Tap(Vector3.zero);
            Assert.True(rustle.isPlaying && leaves.isPlaying());
            // A tap during the one-second rustle is ignored, so there is still only one sound.
            // Once the clip ends, a tap rustles again.
            s.Tap(Vector3.zero);
            Assert.Single(s.Sounds);
            s.Wait(1f);
            Assert.False(rustle.isPlaying);
            s.Tap(Vector3.zero);
            Assert.Equal(new[] { "AmusementPark_Bush", "AmusementPark_Bush" }, s.Sounds);
        }

        [Fact]
        public void MagicPoolGlowsWhileItHoldsItemsAndWashesMudOff()
        {
            TownScene s = new TownScene();
            PetsCafeMagicPool pool = s.Area<PetsCafeMagicPool>(null, 0, 0, null, 3);
            EffectController sparkles = s.Add<EffectController>("Sparkles", 0, 0, pool.transform);
            SVGRenderer glow = s.Add<SVGRenderer>("Glow", 0, 0, pool.transform);
            glow.enabled = false;
            Set(pool, "effects", new[] { sparkles }, "svgs", new[] { glow });
            ItemPet pet = Pet(s, "Pet", 5, 0);
            pet.LetItemMud();
            ItemDraggable toy = s.Item<ItemDraggable>("Toy", 5, 3);
            s.Start();

            // The pet dropped in the pool starts the sparkles and the glow and clears its mud.
            // Each item that enters plays one egg-pool sound.
            s.Drag(V(5, 0), V(-0.5f, 0));
            Assert.True(sparkles.isPlaying() && glow.enabled);
            Assert.False(Muddy(pet));
            s.Drag(V(5, 3), V(0.8f, 0.8f));
            Assert.Equal(new[] { "EnchantedCafe_Egg_Pool", "EnchantedCafe_Egg_Pool" }, s.Sounds);

            // Removing the pet keeps the effects on while the toy is still inside. Removing the
            // toy, the last item, stops the sparkles and hides the glow.
            s.Drag(V(-0.5f, 0), V(-5, 0));
            Assert.True(sparkles.isPlaying() && glow.enabled);
            s.Drag(V(0.8f, 0.8f), V(5, -3));
            Assert.False(sparkles.isPlaying() || glow.enabled);
        }

        [Fact]
        public void MushroomWobblesWithItsSpringOnATapOrABounce()
        {
            TownScene s = new TownScene();
            PetsCafeMashroom mushroom = s.Add<PetsCafeMashroom>("Mushroom", 0, -1);
            Touch<DPTapChecker>(mushroom, 2, 1);
            Animation wobble = Clips(mushroom.gameObject, 1f, "Clip");
            Set(mushroom, "animation", wobble);
            TownBounceSlot cap = s.Area<TownBounceSlot>(null, 0, 1, mushroom.transform);
            ItemDraggable toy = s.Item<ItemDraggable>("Toy", -4, 1);
            s.Start();

            // The tap at (0,-1.2) lands on the mushroom's own touch area, which is separate from
            // the bounce slot on the cap at (0,1).
            s.Tap(V(0, -1.2f));
            Assert.True(wobble.isPlaying);
            s.Wait(1f);
            Assert.False(wobble.isPlaying);

            // A toy dropped on the cap replays the wobble with a second spring sound, and the toy
            // ends at (2,1) rather than at the drop point.
            s.Drag(V(-4, 1), V(0, 1));
            Assert.True(wobble.isPlaying);
            Assert.Equal(new[] { "General_SpringRider", "General_SpringRider" }, s.Sounds);
            Near(V(2, 1), toy.transform.position);
        }

        [Fact]
        public void SyrupFlowerSqueezesItsFlavourOntoAnUnwrappedBallThatTouchesIt()
        {
            TownScene s = new TownScene();
            PetsCafeSyrupFlower flower = s.Add<PetsCafeSyrupFlower>("Flower");
            s.Area<TownTrigger>("Trigger", 0, 0, flower.transform, 1);
            s.Area<DPTapChecker>("Tap", 0, 2, flower.transform, 1);
            Animation squeeze = Clips(flower.gameObject, 2f, "Clip");
            EffectController drops = Set(s.Add<EffectController>("Drops", 0, 0, flower.transform), "duration", 2f);
            // The flower's flavour is Chocolate. For the balls below, that shows as syrup art
            // art1.
            Set(flower, "flaovr", SyrupFlavor.Chocolate, "squeezeAnimation", squeeze, "effect", drops);
            CafeIcecreamBall ball = Ball(s, -4, -3, false);
            CafeIcecreamBall wrapped = Ball(s, -4, 0, true), second = Ball(s, -4, 3, false);
            s.Start();

            // A tap squeezes the flower without drops or sound. The 2 s wait lets the clip finish
            // before the ball drops.
            s.Tap(V(0, 2));
            Assert.True(squeeze.isPlaying);
            Assert.False(drops.isPlaying());
            s.Wait(2f);

            // A wrapped ball dragged across to (4,0) gets no syrup and no squeeze.
            s.Drag(V(-4, 0), V(4, 0));
            Assert.False(wrapped.transform.Find("Syrup").gameObject.activeSelf);
            Assert.False(squeeze.isPlaying);

            // An unwrapped ball dropped at (0,0.3) touches the flower's trigger. This plays the
            // squeeze and drops, shows the ball's syrup art, and plays one bubble pop.
            s.Drag(V(-4, -3), V(0, 0.3f));
            Assert.True(squeeze.isPlaying && drops.isPlaying());
            SVGRenderer syrup = ball.transform.Find("Syrup").GetComponent<SVGRenderer>();
            Assert.True(syrup.gameObject.activeSelf && syrup.vectorGraphics.name == "art1");
            Assert.Equal(new[] { "General_Bubble_Pop" }, s.Sounds);

            s.Wait(2f);
            // After the previous squeeze has ended, a second unwrapped ball gets its own syrup and
            // a second pop.
            s.Drag(V(-4, 3), V(0, -0.3f));
            Assert.True(drops.isPlaying() && second.transform.Find("Syrup").gameObject.activeSelf);
            Assert.Equal(new[] { "General_Bubble_Pop", "General_Bubble_Pop" }, s.Sounds);
        }

        /// <summary>
        /// A pet with its hidden mud art (child "Mud").
        /// </summary>
        private static ItemPet Pet(TownScene s, string name, float x, float y)
        {
            ItemPet pet = s.Item<ItemPet>(name, x, y);
            GameObject mud = s.Add("Mud", x, y, pet.transform);
            // The mud art starts hidden. LetItemMud and the pools are checked through its
            // activeSelf, via Muddy.
            mud.SetActive(false);
            Set(pet, "mudVisual", mud);
            return pet;
        }

        /// <summary>
        /// A food item held by the area from the start, with four food arts named art0..art3.
        /// </summary>
        private static ItemConsumable Food(TownScene s, ActionAreaAttach holder)
        {
            Vector3 at = holder.transform.position;
            ItemConsumable food = s.Item<ItemConsumable>("Food", at.x, at.y, holder.transform);
            // All four arts are given, and baking is checked to leave art0 shown.
            Set(food, "foodRender", food.GetComponent<SVGRenderer>(), "foodSVGs", Arts(4, "art"));
            // Setting the holder's list directly makes the food possessed from the start, without
            // a drop.
            Set(holder, "possessedObjects", new List<SaveableObject> { food });
            return food;
        }

        /// <summary>
        /// A baking tool with its one small spot (CakeArea) up and to one side of its centre.
        /// </summary>
        private static T Mould<T>(TownScene s, float x, float y, CakeToolTypeEnum type, out ActionAreaAttach spot) where T : PetsResortCakeTools
        {
            T tool = s.Item<T>(type.ToString(), x, y);
            Set(tool, "cakeToolType", type);
            bool cake = type == CakeToolTypeEnum.CakeMold;
            // The spot is 0.4 in size and offset 0.3 up. It sits to the right for a cake mould and
            // to the left for a cupcake mould.
            spot = s.Area<ActionAreaAttach>(null, cake ? x + 0.3f : x - 0.3f, y + 0.3f, tool.transform, 0.4f);
            // A cake mould's CakeArea is given an array, while a cupcake mould's is given a single
            // area. The cast to object lets both choices share the conditional.
            Set(tool, "CakeArea", cake ? new[] { spot } : (object)spot);
            return tool;
        }

        private static CafeIcecreamBall Ball(TownScene s, float x, float y, bool wrapped)
        {
            CafeIcecreamBall ball = s.Item<CafeIcecreamBall>("Ball", x, y);
            // The ball's 0.5 trigger is what touches the flower's trigger when the ball is dropped
            // near it.
            s.Area<TownTrigger>("Trigger", x, y, ball.transform, 0.5f);
            SVGRenderer syrup = s.Add<SVGRenderer>("Syrup", x, y, ball.transform);
            // The syrup art starts inactive. Tests check activeSelf and the art name to see
            // whether a flavour was applied.
            syrup.gameObject.SetActive(false);
            // Five arts are given, art0..art4, and isWrapped decides whether the flower may apply
            // syrup.
            Set(ball, "syrupRender", syrup, "syrupArts", Arts(5, "art"), "isWrapped", wrapped);
            return ball;
        }

        private static bool Muddy(ItemPet pet)
        {
            // Find looks up the "Mud" child that Pet adds to every pet.
            return pet.transform.Find("Mud").gameObject.activeSelf;
        }

        private static ItemDraggable[] Poops()
        {
            // Instantiate names copies with a "(Clone)" suffix, so this matches only spawned poops
            // and never the inactive template.
            return Array.FindAll(UnityEngine.Object.FindObjectsOfType<ItemDraggable>(), i => i.name == "Poop(Clone)");
        }
    }
}
