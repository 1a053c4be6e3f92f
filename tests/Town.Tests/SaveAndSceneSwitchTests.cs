/*
 * Checks two things: how a scene starts up, and how objects keep their state when the player walks
 * through a door and back. The first test adds four Recorder objects (one a child, one inactive).
 * It also adds a handler that unsubscribes itself, then checks the log order and that the handler
 * ran once. The second test registers builders for Town and Street and loads Town. It changes the
 * lamps, puts the ball in the basket and carries the pet to the Street bench. It then comes back
 * and checks what each object got from its saved data.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The scene start (Initialize in hierarchy order, OnSceneInitialized once) and the town's memory:
    /// leaving through a door and coming back gives each object its own saved data, items that
    /// arrived included.
    /// </summary>
    public class SaveAndSceneSwitchTests
    {
        /// <summary>
        /// Static so the nested Recorder, which holds no reference to the test instance, can append
        /// to it; the first test clears it before building anything.
        /// </summary>
        private static readonly List<string> log = new List<string>();

        /// <summary>
        /// Logs its name when initialized.
        /// </summary>
        private sealed class Recorder : MonoBehaviour, IInitializeable
        {
            public void Initialize()
            {
                // The GameObject's name, so the log reads "A", "B" and so on in the order
                // Initialize reached each object.
                log.Add(name);
            }
        }

        /// <summary>
        /// A saveable object with a count of its own, saved in LampData.
        /// </summary>
        private sealed class Lamp : SaveableObjectStatic
        {
            public int Count;
            public bool AppliedWhileLoading;

            public override SaveData GetSaveData()
            {
                // Starts from the base class's data so whatever the base saves is kept, with Count
                // added on top.
                return new LampData(base.GetSaveData()) { Count = Count };
            }

            public override void ApplySaveData(SaveData data)
            {
                base.ApplySaveData(data);
                // The cast throws if the data handed back is not a LampData.
                Count = ((LampData)data).Count;
                // Records whether loading was still under way when the data arrived; the second
                // test expects true.
                AppliedWhileLoading = TownLoader.IsLoading();
            }
        }

        private sealed class LampData : SaveData
        {
            public int Count;

            public LampData(SaveData data) : base(data)
            {
            }
        }

        /// <summary>
        /// A door the test walks through with an item (or none).
        /// </summary>
        private sealed class TestDoor : SceneDoorBase
        {
            public void Go(ItemDraggable item)
            {
                // Hands the carried item, or null for an empty-handed trip, to the base class; the
                // second argument stays null.
                SwitchScene(item, null);
            }
        }

        [Fact]
        public void SceneInitializesInHierarchyOrderThenRaisesOnSceneInitializedOnce()
        {
            log.Clear();
            TownScene scene = new TownScene();
            Recorder a = scene.Add<Recorder>("A");
            // B is A's child, so hierarchy order puts it after A and before C.
            scene.Add<Recorder>("B", 0, 0, a.transform);
            scene.Add<Recorder>("C");
            // D is inactive, yet the expected log still contains it.
            scene.Add<Recorder>("D").gameObject.SetActive(false);
            int raised = 0;
            // Declared as null first so the lambda can name itself and unsubscribe, which is what
            // limits it to one run.
            System.Action once = null;
            once = () =>
            {
                raised++;
                log.Add("initialized");
                scene.Manager.OnSceneInitialized -= once;
            };
            scene.Manager.OnSceneInitialized += once;
            scene.Start();
            // Gives the manager time to raise OnSceneInitialized after the Initialize calls.
            scene.Wait(0.5f);

            Assert.Equal(new[] { "A", "B", "C", "D", "initialized" }, log);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void LeavingThroughADoorAndComingBackGivesEachObjectItsSavedData()
        {
            TownScene boot = new TownScene("Boot");
            boot.Start();
            EngineHost.RegisterScene("Town", BuildTown);
            EngineHost.RegisterScene("Street", BuildStreet);
            SceneManager.LoadScene("Town");
            // One step lets the load finish before objects are looked up.
            EngineHost.Step();

            Lamp first = Find<Lamp>("Lamp1");
            Lamp second = Find<Lamp>("Lamp2");
            first.Count = 3;
            first.transform.position = new Vector3(4f, 1f, 0f);
            second.Count = 7;
            second.ToggleObject(ObjectState.InActiveAndHiding);
            // The ball is forced into the basket at (-3, 0), the basket's own position.
            Find<ActionAreaAttach>("Basket").ForceTriggerAction(Find<ItemDraggable>("Ball"), new Vector2(-3f, 0f));
            ItemDraggable pet = Find<ItemDraggable>("Pet");

            Find<TestDoor>("Door").Go(pet);
            EngineHost.Step();

            Assert.Equal("Street", SceneManager.GetActiveScene().name);
            // The town's lamp was destroyed with its scene, and a destroyed Unity object tests as
            // false.
            Assert.False(first);
            // The pet arrives at (5, 0, 0), where the Street door stands.
            Assert.Equal(new Vector3(5f, 0f, 0f), pet.transform.position);
            Assert.Contains(pet.gameObject, SceneManager.GetActiveScene().GetRootGameObjects());
            // Leaves the pet on the bench at (6, 2), the point the third trip expects to find it
            // at.
            Find<ActionAreaAttach>("Bench").ForceTriggerAction(pet, new Vector2(6f, 2f));

            Find<TestDoor>("Door").Go(null);
            EngineHost.Step();

            Assert.Equal("Town", SceneManager.GetActiveScene().name);
            // Looked up again because the earlier references were to destroyed objects.
            first = Find<Lamp>("Lamp1");
            second = Find<Lamp>("Lamp2");
            Assert.Equal(3, first.Count);
            Assert.Equal(new Vector3(4f, 1f, 0f), first.transform.position);
            Assert.True(first.AppliedWhileLoading);
            // Loading has ended once the step returns, even though Apply ran during it.
            Assert.False(TownLoader.IsLoading());
            Assert.Equal(7, second.Count);
            // Lamp2 was hidden before leaving, so its renderer stays off after the rebuild while
            // Lamp1's is on.
            Assert.False(second.GetComponent<SVGRenderer>().enabled);
            Assert.True(first.GetComponent<SVGRenderer>().enabled);
            ActionAreaAttach basket = Find<ActionAreaAttach>("Basket");
            Assert.Same(basket, Find<ItemDraggable>("Ball").CurrentArea);
            Assert.Single(basket.PossessedObjects);
            // The pet went to the street: the town's own copy of it is not brought back.
            Assert.Null(Find<ItemDraggable>("Pet"));

            // It stayed in the street: going there again finds it on the bench where it was left.
            Find<TestDoor>("Door").Go(null);
            EngineHost.Step();
            Assert.Same(Find<ActionAreaAttach>("Bench"), Find<ItemDraggable>("Pet").CurrentArea);
            Assert.Equal(new Vector3(6f, 2f, 0f), Find<ItemDraggable>("Pet").transform.position);
        }

        /// <summary>
        /// Runs on every load of Town, so objects come back with these defaults and saved data is
        /// applied over them. For example, Lamp1 is built at x = 1 but must end at (4, 1, 0).
        /// </summary>
        private static void BuildTown()
        {
            AddCameraAndManager();
            AddLamp("Lamp1", 1f);
            AddLamp("Lamp2", 2f);
            ActionAreaAttach basket = new GameObject("Basket").AddComponent<ActionAreaAttach>();
            basket.transform.position = new Vector3(-3f, 0f, 0f);
            Collider(basket, 2f, 2f);
            new GameObject("Ball").AddComponent<ItemDraggable>().transform.position = new Vector3(0f, -3f, 0f);
            new GameObject("Pet").AddComponent<ItemDraggable>().transform.position = new Vector3(0f, 3f, 0f);
            // The door at x = -5 leads to Street; Street's door at x = 5 leads back.
            AddDoor("Street", -5f);
        }

        private static void BuildStreet()
        {
            AddCameraAndManager();
            AddDoor("Town", 5f);
            // The bench sits at (6, 2), the same point the pet is dropped at.
            Collider(new GameObject("Bench").AddComponent<ActionAreaAttach>(), 2f, 2f).transform.position = new Vector3(6f, 2f, 0f);
        }

        private static void AddLamp(string name, float x)
        {
            GameObject lamp = new GameObject(name);
            lamp.transform.position = new Vector3(x, 0f, 0f);
            lamp.AddComponent<SVGRenderer>();
            lamp.AddComponent<Lamp>();
        }

        private static void AddDoor(string target, float x)
        {
            TestDoor door = new GameObject("Door").AddComponent<TestDoor>();
            door.transform.position = new Vector3(x, 0f, 0f);
            // Gives the door its destination through its targetScene field.
            Set(door, "targetScene", target);
        }
    }
}
