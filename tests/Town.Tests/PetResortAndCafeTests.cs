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
            PetResortOvenBakeCakeArea slot = Area<PetResortOvenBakeCakeArea>(s, 0, 0, 3, oven.transform);
            TownScene.Set(slot, "maxItems", 2);
            TownScene.Set(slot, "itemSortingOrder", 5);
            ActionAreaAttach bigPool = Area<ActionAreaAttach>(s, 6, 3, 1);
            ActionAreaAttach cupPool = Area<ActionAreaAttach>(s, 6, -3, 1);
            ItemConsumable cake = Food(s, bigPool);
            ItemConsumable cupcake = Food(s, cupPool);
            DPRaycastReceiver button = s.Add<DPRaycastReceiver>("Bake", 0, -3);
            TownScene.Collider(button, 1, 1);
            DoorMechanism door = s.Add<DoorMechanism>("Door", 0, 2);
            BoxCollider2D doorCollider = TownScene.Collider(door, 1, 1);
            SVGRenderer fire = s.Add<SVGRenderer>("Fire", 0, 1);
            fire.enabled = false;
            object[] fields = { "bakeAreaSlot", slot, "bigCakePoolArea", bigPool, "cupCakePoolArea", cupPool, "bakeButton", button,
                "ovenDoor", door, "bakeingSVG", fire, "openOvenDoorCollider", doorCollider };
            for (int i = 0; i < fields.Length; i += 2)
            {
                TownScene.Set(oven, (string)fields[i], fields[i + 1]);
            }
            ActionAreaAttach cakeSpot, cupSpot, fullSpot;
            ItemDraggable mould = Mould<PetsResortCakeMoldTool>(s, -6, 0, CakeToolTypeEnum.CakeMold, out cakeSpot);
            ItemDraggable cup = Mould<PetsResortCupcakeMoldTool>(s, -4, 0, CakeToolTypeEnum.CupcakeMole, out cupSpot);
            Mould<PetsResortCupcakeMoldTool>(s, -2, -2, CakeToolTypeEnum.CupcakeMole, out fullSpot);
            Food(s, fullSpot);
            s.Start();
            door.OnDoorToggle += open => (open ? (Action)oven.OpenOvenDoor : oven.CloseOvenDoor)();

            door.ToggleDoor(true, true);
            s.Drag(V(-1.6f, -2.4f), V(1.4f, -1.4f));
            s.Drag(V(-6, 0), Vector3.zero);
            s.Drag(V(-4, 0), Vector3.zero);
            Assert.Equal(new SaveableObject[] { mould, cup }, slot.PossessedObjects);
            s.Tap(V(0, -3));
            Assert.False(fire.enabled);

            door.ToggleDoor(false, true);
            s.Tap(V(0, -3));
            Assert.True(fire.enabled);
            Assert.False(doorCollider.enabled);
            s.Wait(1f);
            Assert.Equal(new[] { "General_Door_Open", "General_Door_Close", "General_Oven_On", "General_Door_Open" }, s.Sounds);
            Assert.False(fire.enabled);
            Assert.True(doorCollider.enabled);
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
                anims[i] = Animator(s, names[i], tree.transform);
                TownScene.Set(tree, names[i], anims[i]);
            }
            SVGRenderer normal = s.Add<SVGRenderer>("Normal", 0, 0, tree.transform);
            TownScene.Set(tree, "normalSVG", normal);
            s.Start();
            Assert.True(normal.enabled);
            Assert.False(Array.Exists(anims, a => a.SvgRender.enabled));

            s.Wait(5.1f);
            Assert.True(anims[1].isPlaying && anims[1].SvgRender.enabled && !normal.enabled);
            s.Wait(0.5f);
            Assert.True(normal.enabled);

            tree.PlayHappyAnimation();
            Assert.Equal(new[] { "PetResort_CatTree_Animate" }, s.Sounds);
            Assert.True(anims[1].isPlaying && anims[1].SvgRender.enabled);
            s.Wait(0.3f);
            Assert.True(anims[2].isPlaying && anims[2].SvgRender.enabled);
            s.Wait(6f);
            Assert.True(anims[2].SvgRender.enabled);

            tree.SetTreeState(0);
            s.Wait(5.1f);
            Assert.False(anims[2].SvgRender.enabled);
        }

        [Fact]
        public void PetJumpsOffTheBoardIntoTheMudPoolUnlessTakenAwayMidJump()
        {
            TownScene s = new TownScene();
            PetResortMudPool mudPool = s.Add<PetResortMudPool>("MudPool", -3, -2);
            MudFloor floor = Area<MudFloor>(s, -3, -2, 3, mudPool.transform);
            TownScene.Set(mudPool, "poolArea", floor);
            PetResortJumpToMudPoolArea board = Area<PetResortJumpToMudPoolArea>(s, 3, 2, 2);
            Transform root = s.Add("JumpRoot", 3, 2, board.transform).transform;
            Animation jump = s.Add<Animation>("Jumper", -3, -2, root);
            jump.playAutomatically = false;
            jump.AddClip(new AnimationClip("MudPoolJump", 2f), "MudPoolJump");
            StreetSVGAnimator boardWobble = Animator(s, "Board", board.transform);
            TownScene.Set(board, "jumpRoot", root);
            TownScene.Set(board, "jumpAnimation", jump);
            TownScene.Set(board, "boardAnimation", boardWobble);
            ItemPet pet = Pet(s, "Pet", 6, -2);
            ItemPet other = Pet(s, "Other", 6, -4);
            ItemDraggable toy = Item<ItemDraggable>(s, "Toy", 6, 4);
            s.Start();

            s.Drag(V(6, -4), V(3, 2));
            Assert.Same(jump.transform, other.transform.parent);
            Assert.True(jump.IsPlaying("MudPoolJump"));
            s.Drag(other.transform.position, V(6, 2));
            Assert.False(jump.isPlaying);
            s.Wait(2f);
            Assert.Empty(floor.PossessedObjects);
            Near(V(6, 2), other.transform.position);

            s.Drag(V(6, -2), V(3, 2));
            Assert.Equal(new SaveableObject[] { pet }, board.PossessedObjects);
            Assert.Equal("art5", boardWobble.SvgRender.vectorGraphics.name);
            Assert.False(Muddy(pet));
            s.Wait(1.5f);
            Assert.Equal(new SaveableObject[] { pet }, floor.PossessedObjects);
            Assert.True(Muddy(pet));
            Assert.False(Muddy(other));
            Assert.Equal(new[] { "PoolDeck_Pool_DivingBoard", "PoolDeck_Pool_DivingBoard" }, s.Sounds);

            s.Drag(V(6, 4), V(-2, -2));
            Assert.Equal(new SaveableObject[] { pet, toy }, floor.PossessedObjects);
        }

        [Fact]
        public void PetInTheLitterBoxPoopsWhileAToyJustSitsThere()
        {
            TownScene s = new TownScene();
            PetResortLitterBoxArea box = Area<PetResortLitterBoxArea>(s, 0, 0, 2);
            ItemPet pet = Pet(s, "Pet", 4, 0);
            ItemDraggable poop = Item<ItemDraggable>(s, "Poop", 0, -4);
            poop.gameObject.SetActive(false);
            TownScene.Set(pet, "poopPrefab", poop);
            TownScene.Set(pet, "poopPoint", s.Add("PoopPoint", 4, -0.5f, pet.transform).transform);
            ItemDraggable toy = Item<ItemDraggable>(s, "Toy", -4, 0);
            s.Start();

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
            ActionAreaAttach pool = Area<ActionAreaAttach>(s, 6, -3, 1, tree.transform);
            ActionAreaAttachSlot branch = Area<ActionAreaAttachSlot>(s, 0, 2, 1, tree.transform);
            ItemDraggable first = Item<ItemDraggable>(s, "Bag1", 6, -3, pool.transform);
            ItemDraggable second = Item<ItemDraggable>(s, "Bag2", 6, -3, pool.transform);
            TownScene.Set(pool, "possessedObjects", new List<SaveableObject> { first, second });
            TownScene.Set(tree, "poopBagPool", pool);
            TownScene.Set(tree, "poopBagArea", branch);
            s.Start();
            Assert.Equal(new SaveableObject[] { first }, branch.PossessedObjects);

            s.Drag(V(0, 2), V(-4, -2));
            Assert.Equal(new SaveableObject[] { second }, branch.PossessedObjects);
            Near(V(0, 2), second.transform.position);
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
            pool.gameObject.AddComponent<SVGRenderer>().sortingOrder = 3;
            ActionAreaAttach water = Area<ActionAreaAttach>(s, 0, 0, 4, pool.transform);
            HolidaySplashEffect splasher = s.Add<HolidaySplashEffect>("Splasher");
            TownScene.Set(splasher, "effect", s.Add<EffectController>("Splash", 8, 8));
            TownScene.Set(splasher, "lifetime", 3f);
            TownScene.Set(pool, "swimmingArea", new[] { water });
            TownScene.Set(pool, "effect", splasher);
            ItemPet pet = Pet(s, "Pet", 5, 0);
            pet.LetItemMud();
            ItemDraggable toy = Item<ItemDraggable>(s, "Toy", 5, 3);
            s.Start();

            s.Drag(V(5, 3), V(1.5f, 1.8f));
            Assert.Equal(new SaveableObject[] { toy }, water.PossessedObjects);
            Assert.Empty(pool.GetComponentsInChildren<EffectController>());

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
            Tapper(s, 0, 0, tile.transform);
            ActionAreaLink link = Area<ActionAreaLink>(s, 4, 0, 2);
            ItemDraggable toy = Item<ItemDraggable>(s, "Toy", 4, 4);
            TownScene.Set(tile, "lightRender", light);
            TownScene.Set(tile, "linkToTrigger", link);
            s.Start();
            Assert.Equal(0f, light.color.a);

            s.Tap(Vector3.zero);
            s.Wait(0.5f);
            Assert.Equal(1f, light.color.a);
            s.Wait(3.2f);
            Assert.InRange(light.color.a, 0.01f, 0.99f);
            s.Wait(0.3f);
            Assert.Equal(0f, light.color.a);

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
            Tapper(s, 0, 0, bush.transform);
            Animation rustle = Clip(bush, 1f);
            EffectController leaves = s.Add<EffectController>("Leaves", 0, 0, bush.transform);
            TownScene.Set(bush, "leavesAnimation", rustle);
            TownScene.Set(bush, "leavesPartilce", leaves);
            s.Start();

            s.Tap(Vector3.zero);
            Assert.True(rustle.isPlaying && leaves.isPlaying());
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
            PetsCafeMagicPool pool = Area<PetsCafeMagicPool>(s, 0, 0, 3);
            EffectController sparkles = s.Add<EffectController>("Sparkles", 0, 0, pool.transform);
            SVGRenderer glow = s.Add<SVGRenderer>("Glow", 0, 0, pool.transform);
            glow.enabled = false;
            TownScene.Set(pool, "effects", new[] { sparkles });
            TownScene.Set(pool, "svgs", new[] { glow });
            ItemPet pet = Pet(s, "Pet", 5, 0);
            pet.LetItemMud();
            ItemDraggable toy = Item<ItemDraggable>(s, "Toy", 5, 3);
            s.Start();

            s.Drag(V(5, 0), V(-0.5f, 0));
            Assert.True(sparkles.isPlaying() && glow.enabled);
            Assert.False(Muddy(pet));
            s.Drag(V(5, 3), V(0.8f, 0.8f));
            Assert.Equal(new[] { "EnchantedCafe_Egg_Pool", "EnchantedCafe_Egg_Pool" }, s.Sounds);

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
            TownScene.Collider(mushroom, 2, 1);
            mushroom.gameObject.AddComponent<DPTapChecker>();
            Animation wobble = Clip(mushroom, 1f);
            TownScene.Set(mushroom, "animation", wobble);
            TownBounceSlot cap = Area<TownBounceSlot>(s, 0, 1, 2, mushroom.transform);
            ItemDraggable toy = Item<ItemDraggable>(s, "Toy", -4, 1);
            s.Start();

            s.Tap(V(0, -1.2f));
            Assert.True(wobble.isPlaying);
            s.Wait(1f);
            Assert.False(wobble.isPlaying);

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
            TownScene.Collider(s.Add<TownTrigger>("Trigger", 0, 0, flower.transform), 1, 1);
            Tapper(s, 0, 2, flower.transform);
            Animation squeeze = Clip(flower, 2f);
            EffectController drops = s.Add<EffectController>("Drops", 0, 0, flower.transform);
            TownScene.Set(flower, "flaovr", SyrupFlavor.Chocolate);
            TownScene.Set(flower, "squeezeAnimation", squeeze);
            TownScene.Set(flower, "effect", drops);
            CafeIcecreamBall ball = Ball(s, -4, -3, false);
            CafeIcecreamBall wrapped = Ball(s, -4, 0, true);
            s.Start();

            s.Tap(V(0, 2));
            Assert.True(squeeze.isPlaying);
            Assert.False(drops.isPlaying());
            s.Wait(2f);

            s.Drag(V(-4, 0), V(4, 0));
            Assert.False(wrapped.transform.Find("Syrup").gameObject.activeSelf);
            Assert.False(squeeze.isPlaying);

            s.Drag(V(-4, -3), V(0, 0.3f));
            Assert.True(squeeze.isPlaying && drops.isPlaying());
            SVGRenderer syrup = ball.transform.Find("Syrup").GetComponent<SVGRenderer>();
            Assert.True(syrup.gameObject.activeSelf && syrup.vectorGraphics.name == "art1");
            Assert.Equal(new[] { "General_Bubble_Pop" }, s.Sounds);
        }

        private static T Item<T>(TownScene s, string name, float x, float y, Transform parent = null) where T : ItemDraggable
        {
            T item = s.Add<T>(name, x, y, parent);
            TownScene.Collider(item, 1, 1);
            item.gameObject.AddComponent<SVGRenderer>();
            item.gameObject.AddComponent<DPDrag2D>();
            return item;
        }

        private static T Area<T>(TownScene s, float x, float y, float size, Transform parent = null) where T : ActionArea
        {
            T area = s.Add<T>(typeof(T).Name, x, y, parent);
            TownScene.Collider(area, size, size);
            return area;
        }

        /// <summary>
        /// A pet with its hidden mud art (child "Mud").
        /// </summary>
        private static ItemPet Pet(TownScene s, string name, float x, float y)
        {
            ItemPet pet = Item<ItemPet>(s, name, x, y);
            GameObject mud = s.Add("Mud", x, y, pet.transform);
            mud.SetActive(false);
            TownScene.Set(pet, "mudVisual", mud);
            return pet;
        }

        /// <summary>
        /// A food item held by the area from the start, with four food arts named art0..art3.
        /// </summary>
        private static ItemConsumable Food(TownScene s, ActionAreaAttach holder)
        {
            Vector3 at = holder.transform.position;
            ItemConsumable food = Item<ItemConsumable>(s, "Food", at.x, at.y, holder.transform);
            TownScene.Set(food, "foodRender", food.GetComponent<SVGRenderer>());
            TownScene.Set(food, "foodSVGs", Arts(4));
            TownScene.Set(holder, "possessedObjects", new List<SaveableObject> { food });
            return food;
        }

        /// <summary>
        /// A baking tool with its one small spot (CakeArea) up and to one side of its centre.
        /// </summary>
        private static T Mould<T>(TownScene s, float x, float y, CakeToolTypeEnum type, out ActionAreaAttach spot) where T : PetsResortCakeTools
        {
            T tool = Item<T>(s, type.ToString(), x, y);
            TownScene.Set(tool, "cakeToolType", type);
            bool cake = type == CakeToolTypeEnum.CakeMold;
            spot = Area<ActionAreaAttach>(s, cake ? x + 0.3f : x - 0.3f, y + 0.3f, 0.4f, tool.transform);
            TownScene.Set(tool, "CakeArea", cake ? new[] { spot } : (object)spot);
            return tool;
        }

        private static CafeIcecreamBall Ball(TownScene s, float x, float y, bool wrapped)
        {
            CafeIcecreamBall ball = Item<CafeIcecreamBall>(s, "Ball", x, y);
            TownScene.Collider(s.Add<TownTrigger>("Trigger", x, y, ball.transform), 0.5f, 0.5f);
            SVGRenderer syrup = s.Add<SVGRenderer>("Syrup", x, y, ball.transform);
            syrup.gameObject.SetActive(false);
            TownScene.Set(ball, "syrupRender", syrup);
            TownScene.Set(ball, "syrupArts", Arts(5));
            TownScene.Set(ball, "isWrapped", wrapped);
            return ball;
        }

        private static void Tapper(TownScene s, float x, float y, Transform parent)
        {
            TownScene.Collider(s.Add<DPTapChecker>("Tap", x, y, parent), 1, 1);
        }

        /// <summary>
        /// A legacy animation on the component's object with one clip that does not play by itself.
        /// </summary>
        private static Animation Clip(Component c, float length)
        {
            Animation animation = c.gameObject.AddComponent<Animation>();
            animation.playAutomatically = false;
            animation.clip = new AnimationClip("Clip", length);
            return animation;
        }

        private static StreetSVGAnimator Animator(TownScene s, string name, Transform parent)
        {
            StreetSVGAnimator animator = s.Add<SVGRenderer>(name, 0, 0, parent).gameObject.AddComponent<StreetSVGAnimator>();
            TownScene.Set(animator, "frames", Arts(6));
            return animator;
        }

        private static SVGAsset[] Arts(int count)
        {
            SVGAsset[] arts = new SVGAsset[count];
            for (int i = 0; i < count; i++)
            {
                arts[i] = ScriptableObject.CreateInstance<SVGAsset>();
                arts[i].name = "art" + i;
            }
            return arts;
        }

        private static Vector3 V(float x, float y)
        {
            return new Vector3(x, y, 0f);
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f);
        }

        private static bool Muddy(ItemPet pet)
        {
            return pet.transform.Find("Mud").gameObject.activeSelf;
        }

        private static ItemDraggable[] Poops()
        {
            return Array.FindAll(UnityEngine.Object.FindObjectsOfType<ItemDraggable>(), i => i.name == "Poop(Clone)");
        }
    }
}
