/*
 * Tests shared props by building them in a TownScene and wiring private fields with Set. Each test
 * then starts the scene and drives it with taps, drags, waits and camera moves. The tests cover
 * four props: the cupboard door showing and hiding its items, the monster's lift rising near the
 * camera, the two events of ObjectInitializeHelper, and DelayPlayAnimation staggering copies of a
 * clip.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// Props shared by the scenes: the cupboard, the monster's hiding spot and the scene helpers.
    /// </summary>
    public class SharedPropsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own scene.
        /// </summary>
        private readonly TownScene s = new TownScene();

        [Fact]
        public void CupboardOpensOnTapsAndShowsItemsUntilShut()
        {
            var cupboard = s.Area<ActionAreaWithDoor>("Cupboard", 0, 0, null, 3);
            // The open and closed colliders are both buttons at (3, 2) that call OnTouch, so a tap
            // there reaches the cupboard in either state.
            Set(cupboard, "doorAnimator", s.Animator("Door", 3),
                "openedCollider", s.Button(3, 2, cupboard.OnTouch, "DoorTap").gameObject,
                "closedCollider", s.Button(3, 2, cupboard.OnTouch, "DoorTap").gameObject);
            ItemDraggable cup = s.Item<ItemDraggable>("Cup", -1, 0), jar = s.Item<ItemDraggable>("Jar", 1, 0);
            Set(cupboard, "possessedObjects", new List<SaveableObject> { cup, jar });
            var plate = s.Item<ItemDraggable>("Plate", 5, -3);
            s.Start();

            // Items inside a shut cupboard start hidden.
            Assert.False(cup.GetComponent<SVGRenderer>().enabled);
            // A drop onto the shut cupboard is refused: the plate stays without an area.
            s.Drag(V(5, -3), V(0, -1));
            Assert.Null(plate.CurrentArea);
            s.Tap(V(3, 2));
            // The cup shows only after this second tap.
            s.Tap(V(3, 2));
            Assert.True(cup.GetComponent<SVGRenderer>().enabled);
            s.Wait(0.2f);
            s.Drag(V(-1, 0), V(-5, -3));
            // The cup is taken out and the plate dropped in, so the list loses cup and gains plate
            // at its end.
            s.Drag(V(0, -1), V(0, 0.5f));
            Assert.Equal(new SaveableObject[] { jar, plate }, cupboard.PossessedObjects);
            s.Tap(V(3, 2));
            // Just after the shutting tap the plate is still shown, and it hides only once 0.2 s
            // have passed.
            Assert.True(plate.GetComponent<SVGRenderer>().enabled);
            s.Wait(0.2f);
            Assert.False(plate.GetComponent<SVGRenderer>().enabled);
            // Two opening taps still give one open sound and one close sound.
            Assert.Equal(new[] { "General_Cupboard_Open", "General_Cupboard_Close" }, s.Sounds);
        }

        [Fact]
        public void MonsterRisesWhileTheCameraIsNear()
        {
            var hole = s.Area<MonsterHideArea>("Hole", 3, -2);
            Transform lift = s.Add("Lift", 3, -2, hole.transform).transform;
            Set(hole, "itemParent", lift);
            var monster = s.Item<ItemDraggable>("Monster", 3, -2);
            monster.transform.SetParent(lift);
            Set(hole, "possessedObjects", new List<SaveableObject> { monster });
            s.Start();

            s.Wait(2.5f);
            // After 2.5 s near the camera the lift stands at local y 3.5, compared to one decimal
            // place.
            Assert.Equal(3.5f, lift.localPosition.y, 1);
            // With the camera moved 20 units away, the lift sinks back to 0.
            Camera.main.transform.position = V(20, 0, -10);
            s.Wait(2.5f);
            Assert.Equal(0f, lift.localPosition.y, 1);

            // Taken out and put back, it rises again.
            s.Drag(V(3, -2), V(10, -2));
            s.Wait(1f);
            Camera.main.transform.position = V(0, 0, -10);
            s.Drag(V(10, -2), V(3, -2));
            s.Wait(2.5f);
            Assert.Equal(3.5f, lift.localPosition.y, 1);
        }

        [Fact]
        public void InitializeHelperActsAtInitializeAndAfterTheScene()
        {
            List<string> log = new List<string>();
            UnityEvent first = new UnityEvent(), second = new UnityEvent();
            first.AddListener(() => log.Add("initialize"));
            second.AddListener(() => log.Add("scene initialized"));
            var helper = s.Add<ObjectInitializeHelper>("Helper");
            Set(helper, "InitialAction", first);
            Set(helper, "SceneInitializeAction", second);
            // A helper with no events set must start without adding anything to the log.
            s.Add<ObjectInitializeHelper>("Unset");
            s.Manager.OnSceneInitialized += () => log.Add("scene");
            s.Start();
            s.Wait(0.5f);

            // InitialAction runs before the manager's event, and SceneInitializeAction runs after
            // it.
            Assert.Equal(new[] { "initialize", "scene", "scene initialized" }, log);
        }

        [Fact]
        public void CopiesOfAPropStartAtDifferentPoints()
        {
            // A 2-second looping clip shared by both copies.
            AnimationClip clip = new AnimationClip("Sway", 2f) { wrapMode = UnityEngine.WrapMode.Loop };
            Animation[] props = new Animation[2];
            for (int i = 0; i < 2; i++)
            {
                props[i] = s.Add<Animation>("Plant");
                props[i].clip = clip;
                props[i].gameObject.AddComponent<DelayPlayAnimation>();
            }
            s.Start();
            s.Wait(0.5f);

            Assert.True(props[0].isPlaying && props[1].isPlaying);
            // Times that differ to two decimal places show the copies did not start together.
            Assert.NotEqual(props[0]["Sway"].time, props[1]["Sway"].time, 2);
        }
    }
}
