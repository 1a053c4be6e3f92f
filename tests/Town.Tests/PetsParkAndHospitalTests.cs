/*
 * Tests the pets park rides and mechanisms and the pets hospital fittings, each built from bare
 * components, wired by name through Set, and driven through scene.Start, fingers and frame steps.
 * Rides share their parts through helpers. Lever adds a machine's button, with the lever at (5,
 * -3) and the touch body at (0, -4). Seat and Pet add seats with a sparkle and animals whose face
 * asset name, "normal" or "happy", is read back by Face. Arc and Peak drive and measure rotation
 * frame by frame through EngineHost.Step, and Peak counts 60 steps a second. Sounds are checked
 * through scene.Sounds and the sound player's records, which carry start time, volume and playing
 * state.
 */
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Town.Tests.TownScene;

namespace Town.Tests
{
    /// <summary>
    /// The pets park's rides and mechanisms and the pets hospital's fittings, each driven from its
    /// start by the scene's first frame, fingers and frame steps.
    /// </summary>
    public class PetsParkAndHospitalTests
    {
        /// <summary>
        /// Not readonly, because the train test swaps in a new scene named "Park" for each run.
        /// </summary>
        private TownScene scene = new TownScene();

        [Fact]
        public void TicketsOpenTheGateUntilThreeSecondsAfterTheLast()
        {
            PetsParkGateTicketArea machine = scene.Area<PetsParkGateTicketArea>("Machine", 3, 0);
            Set(machine, "insertPosition", scene.Add("Insert", 3, 1, machine.transform).transform);
            PetsParkGate gate = scene.Add<PetsParkGate>("Gate", 0, 4);
            StreetSVGAnimator swing = Animator(scene.Add("Swing", 0, 0, gate.transform), 4);
            SVGRenderer open = scene.Add<SVGRenderer>("Open");
            SVGRenderer closed = scene.Add<SVGRenderer>("Closed");
            // The open renderer starts disabled, so a gate that has switched shows in both
            // renderers.
            open.enabled = false;
            Set(gate, "animator", swing, "openRenders", new[] { open }, "closedRenders", new[] { closed });
            Set(machine, "gate", gate);
            ItemDraggable first = scene.Item<ItemDraggable>("Ticket1", -3, 0);
            ItemDraggable second = scene.Item<ItemDraggable>("Ticket2", -3, -2);
            scene.Start();

            // The ticket snaps to the insert position at (3, 1), and the gate opens.
            scene.Drag(V(-3, 0), V(3, 0));
            Assert.Equal(V(3, 1), first.transform.position);
            Assert.True(open.enabled && !closed.enabled);

            // The used ticket can't be dragged back out; a second ticket reopens the gate.
            scene.Drag(V(3, 1), V(-3, 3));
            Assert.Equal(V(3, 1), first.transform.position);
            // The second ticket also lands at the insert position.
            scene.Drag(V(-3, -2), V(3, 0));
            Assert.Equal(V(3, 1), second.transform.position);
            // Three seconds after the second ticket the gate is shut and its animator is back at
            // 0.
            scene.Wait(3f);
            Assert.True(closed.enabled && !open.enabled);
            Assert.Equal(0f, swing.progress);
            var sounds = scene.Manager.SoundPlayer.Records;
            Assert.Equal(new[] { "General_Door_Plastic_Swing_Open", "General_Door_Plastic_Swing_Open", "General_Door_Plastic_Swing_Close" }, scene.Sounds);
            // The close sound starts 3 s after the second open sound, so the delay is counted from
            // the last ticket.
            Assert.Equal(3f, sounds[2].StartTime - sounds[1].StartTime, 1);
        }

        [Fact]
        public void FerrisWheelCoastsAfterADragAndRunsWhileSeatedPetsSmile()
        {
            PetsParkFerrisWheel wheel = scene.Add<PetsParkFerrisWheel>("Wheel");
            Transform rim = scene.Add("Rim", 0, 0, wheel.transform).transform;
            Transform reference = scene.Add("Reference", 0, 0, wheel.transform).transform;
            // The rim starts at 350 degrees. The arc's 7 moves of 2 degrees add 14 degrees, which
            // wraps past 360 to 4.
            rim.localEulerAngles = new Vector3(0, 0, 350);
            Set(wheel, "rotateTransform", rim, "dragReference", reference, "playDuration", 2f, "rotateSpeed", 180f,
                "rotateAcceleration", 90f);
            // The drag rotator sits on the reference, with the lever's body as its receiver, so
            // presses at (0, -4) turn the wheel.
            reference.gameObject.AddComponent<DPDragRotate2D>().Settings.raycastReceivers = new[] { Lever(wheel) };
            PetsParkMachineSeat left = Seat("Left", -3, 0, rim);
            PetsParkMachineSeat right = Seat("Right", 3, 0, rim);
            Animal cat = Pet("Cat", -3, -3);
            scene.Start();

            // A finger on the body, moved round the wheel 2 degrees a frame, turns it across 0/360; it coasts on.
            Arc(2);
            Assert.Equal(4f, rim.localEulerAngles.z, 2);
            // Once the finger lifts, the next frame turns the rim 1.95 degrees, just under the
            // finger's 2 degrees a frame.
            EngineHost.LiftFinger(0);
            EngineHost.Step();
            float angle = rim.localEulerAngles.z;
            EngineHost.Step();
            Assert.Equal(1.95f, Mathf.DeltaAngle(angle, rim.localEulerAngles.z), 2);
            scene.Wait(2f);
            // After 2 s of coasting the rim has turned 93 degrees in all from its 350 start.
            Assert.Equal(93f, Mathf.DeltaAngle(350, rim.localEulerAngles.z), 0);

            // Seated on the left seat, the cat keeps its normal face until the ride runs.
            scene.Drag(V(-3, -3), left.transform.position);
            Assert.Equal("normal", Face(cat));
            // Two lever taps start the ride. After 0.5 s the seated cat smiles, and only the
            // occupied left seat's sparkle plays.
            scene.Tap(V(5, -3));
            scene.Tap(V(5, -3));
            scene.Wait(0.5f);
            Assert.Equal(new[] { "General_Lever_Off", "General_Lever_On", "AmusementPark_FerrisWheel_On", "AmusementPark_FerrisWheel_Running" }, scene.Sounds);
            Assert.True(Face(cat) == "happy" && Effect(left).isPlaying() && !Effect(right).isPlaying());

            // A pet pulled off mid-ride stops smiling.
            scene.Drag(cat.transform.position, V(-3, -3));
            Assert.False(Face(cat) == "happy" || Effect(left).isPlaying());
            // The ride turns on forward under a finger moved back round it.
            angle = rim.localEulerAngles.z;
            Arc(-10);
            Assert.InRange(Mathf.DeltaAngle(angle, rim.localEulerAngles.z), 5f, 20f);
            EngineHost.LiftFinger(0);
            // The ride stops by itself within 4 s. The fifth sound is the lever going off, and
            // after that the rim no longer moves.
            scene.Wait(4f);
            Assert.Equal("General_Lever_Off", scene.Sounds[4]);
            angle = rim.localEulerAngles.z;
            scene.Wait(1f);
            Assert.Equal(angle, rim.localEulerAngles.z);
        }

        [Fact]
        public void RockingShipSwingsHigherThenCalmsAndSwingsFromADrag()
        {
            PetsParkRockingShip ship = scene.Add<PetsParkRockingShip>("Ship");
            Transform hull = scene.Add("Hull", 0, 0, ship.transform).transform;
            Set(ship, "rotateTransform", hull, "moveCurve", AnimationCurve.Linear(0, 0, 1, 1), "playDuration", 2f,
                "maxRotateAngle", 20f, "rotateAngleStep", 5f, "rotatePeriod", 0.5f);
            Lever(ship);
            Seat("Seat", 0, 1, hull);
            Animal cat = Pet("Cat", -3, -3);
            scene.Start();

            scene.Wait(0.5f);
            scene.Drag(V(-3, -3), V(0, 1));
            Assert.Equal("happy", Face(cat));
            scene.Tap(V(5, -3));
            scene.Wait(4f);
            // Nine Running sounds: the volume rises from 0 to 1 in steps of 0.25 and falls back to
            // 0.
            var swings = scene.Manager.SoundPlayer.Records.FindAll(r => r.Name.Contains("Running"));
            Assert.Equal(new[] { 0, 0.25f, 0.5f, 0.75f, 1, 0.75f, 0.5f, 0.25f, 0 }, swings.ConvertAll(r => r.Volume));
            Assert.Equal(new[] { "General_Lever_Off", "AmusementPark_RockingBoat_On", "General_Lever_Off" }, scene.Sounds.FindAll(n => !n.Contains("Running")));
            Assert.Equal("normal", Face(cat));

            // The body is pressed and pulled sideways to (6, -4), which tilts the hull to 10
            // degrees.
            scene.Press(V(0, -4));
            scene.Move(V(6, -4));
            Assert.Equal(10f, hull.localEulerAngles.z, 3);
            EngineHost.LiftFinger(0);
            float lowest = 0;
            // Over 90 frames after release the ship swings back to -5 degrees, half as far, and
            // settles at 0. The pet must smile through frame 60.
            for (int i = 0; i < 90; i++)
            {
                EngineHost.Step();
                lowest = Mathf.Min(lowest, Mathf.DeltaAngle(0, hull.localEulerAngles.z));
                Assert.True(i > 60 || Face(cat) == "happy");
            }
            Assert.Equal(-5f, lowest, 3);
            Assert.Equal(0f, hull.localEulerAngles.z, 3);
            Assert.Equal("normal", Face(cat));
        }

        [Fact]
        public void SlingShotCabinBouncesLowerAfterTheSeatFillsOrADragLetsGo()
        {
            PetsParkSlingShot sling = scene.Add<PetsParkSlingShot>("Sling");
            Transform cabin = scene.Add("Cabin", 0, 1, sling.transform).transform;
            Transform column = scene.Add("Column", -4, 0, sling.transform).transform;
            PetsParkJoint band = scene.Add<PetsParkJoint>("Band", 0, 0, sling.transform);
            // The band joins the column at (-4, 0) to the cabin.
            Set(band, "leftPoint", column, "rightPoint", cabin);
            Set(sling, "cabin", cabin, "curve", AnimationCurve.Linear(0, 0, 1, 1),
                "bottomPoint", scene.Add("Bottom", 0, -2, sling.transform).transform,
                "topPoint", scene.Add("Top", 0, 4, sling.transform).transform, "columns", new[] { column },
                "period", 0.5f, "damping", 0.5f, "stopDamping", 0.3f);
            Lever(sling);
            Seat("Seat", 0, 1, cabin);
            Animal cat = Pet("Cat", -3, -3);
            scene.Start();

            scene.Wait(0.5f);
            scene.Drag(V(-3, -3), V(0, 1));
            // Once the pet is seated, the cabin reaches the bottom point at y = -2 within 1.15 s.
            scene.Wait(1.15f);
            Assert.Equal(-2f, cabin.position.y, 2);
            Assert.Equal("happy", Face(cat));
            scene.Wait(3.5f);
            // Recorded volumes run in sound order. The first swing is at full volume and the later
            // ones fall off with damping.
            var volumes = scene.Manager.SoundPlayer.Records.ConvertAll(r => r.Volume);
            Assert.Equal("AmusementPark_Slingshot_Tension", scene.Sounds[1]);
            Assert.Equal(5, scene.Sounds.FindAll(n => n.Contains("Swinging")).Count);
            Assert.True(volumes[2] == 1 && volumes[3] < 0.8f && volumes[4] < volumes[3] && volumes[6] < 0.4f);
            Assert.Equal("General_Lever_Off", scene.Sounds[7]);
            // The cabin rests back at (0, 1).
            Assert.Equal(V(0, 1), cabin.position);
            // The band stretches from the column at (-4, 0) to the cabin at (0, 1), a length of
            // sqrt(16 + 1) = sqrt(17).
            Assert.Equal(Mathf.Sqrt(17), band.transform.localScale.x, 3);
            Assert.Equal("normal", Face(cat));

            // Pulled down by the finger and let go: the same bounces, and the seated pet smiles.
            scene.Press(V(0, -4));
            scene.Move(V(0, -8));
            // The finger goes down to y = -8, but the cabin stops at the bottom point, -2.
            Assert.Equal(-2f, cabin.position.y, 3);
            EngineHost.LiftFinger(0);
            EngineHost.Step();
            Assert.Equal("happy", Face(cat));
            scene.Tap(V(5, -3));
            // Ten sounds in all; the tenth is the first swing of the bounce that the release set
            // off.
            Assert.Equal(10, scene.Sounds.Count);
            Assert.Equal("AmusementPark_Slingshot_Swinging_01", scene.Sounds[9]);
        }

        [Fact]
        public void TrainTakesSeatedPetsAlongAndTheDoorGoesAlone()
        {
            // Run 0 taps the door with no pets seated. Run 1 seats the cat and the dog first.
            for (int run = 0; run < 2; run++)
            {
                scene = new TownScene("Park");
                // The target scene holds only a camera and a manager, so any animal found there
                // was carried over.
                EngineHost.RegisterScene("Fair", () => scene.Add<Camera>("Camera").gameObject.AddComponent<LocalSceneManager>());
                Animation ride = Clips(scene.Add("Ride"), 3f, "In");
                PetsParkTrainDoor train = scene.Add<PetsParkTrainDoor>("Train");
                Set(train, "targetScene", "Fair", "trainAnimation", ride, "train", scene.Add<TownVehicle>("Engine"),
                    "doorCollider", Button(), "trainSeats", new[] { scene.Area<ActionAreaAttachSlot>("Seat1", 2, 0, train.transform),
                    scene.Area<ActionAreaAttachSlot>("Seat2", 5, 0, train.transform) });
                Animal cat = Pet("Cat", -3, -3);
                Animal dog = Pet("Dog", 3, -3);
                scene.Start();
                if (run == 0)
                {
                    // With empty seats the door switches scenes at once, and no animal comes
                    // along.
                    scene.Tap(V(-4, 3));
                    Assert.Equal("Fair", SceneManager.GetActiveScene().name);
                    Assert.Null(Object.FindObjectOfType<Animal>());
                    continue;
                }
                // A seated pet starts the ride animation, and its collider is turned off.
                scene.Drag(V(-3, -3), V(2, 0));
                Assert.True(ride.isPlaying);
                Assert.False(cat.GetComponent<Collider2D>().enabled);
                scene.Drag(V(3, -3), V(5, 0));
                // With pets seated the switch waits: the scene is still "Park" right after the tap
                // and "Fair" 1 s later, and both animals are there.
                scene.Tap(V(-4, 3));
                Assert.Equal(new[] { "AmusementPark_Train_In" }, scene.Sounds);
                Assert.Equal("Park", SceneManager.GetActiveScene().name);
                scene.Wait(1f);
                Assert.Equal("Fair", SceneManager.GetActiveScene().name);
                Assert.Equal(new Object[] { cat, dog }, Object.FindObjectsOfType<Animal>());
            }
        }

        [Fact]
        public void BlueBoardDipsForANewItemAndHintsWhileEmpty()
        {
            PetsParkMechworkBlue blue = scene.Add<PetsParkMechworkBlue>("Blue");
            Transform board = scene.Add("Board", 0, 0, blue.transform).transform;
            ActionAreaAttach area = scene.Area<ActionAreaAttach>("BoardArea", 0, 0, board);
            // The board holds at most one item.
            Set(area, "maxItems", 1);
            ItemGenerator generator = scene.Add<ItemGenerator>("Generator", 0, -5);
            ItemDraggable gift = scene.Item<ItemDraggable>("Gift", 6, 6);
            // The template is inactive, so it doesn't count among FindObjectsOfType's live items;
            // the generator works from it.
            gift.gameObject.SetActive(false);
            Set(generator, "templates", new[] { gift });
            PetsParkHint hint = Hint();
            SVGRenderer glow = hint.GetComponent<SVGRenderer>();
            Set(blue, "boardArea", area, "board", board, "generator", generator, "hint", hint,
                "tapChecker", Button());
            scene.Start();

            // While the board is empty, the hint pulses to about half alpha within 1 s.
            scene.Wait(1f);
            Assert.Equal(0.5f, glow.color.a, 1);
            // A tap hides the hint, and within 0.9 s the board has dipped to the generator's y of
            // -5.
            scene.Tap(V(-4, 3));
            Assert.Equal(0f, glow.color.a);
            scene.Wait(0.9f);
            Assert.Equal(-5f, board.position.y, 1);
            scene.Tap(V(-4, 3));
            scene.Wait(1.5f);
            // By 2.4 s after the first tap the board is back at 0, holding one item at its origin.
            Assert.Equal(0f, board.position.y);
            Assert.Equal(V(0, 0), Assert.Single(area.PossessedObjects).transform.position);
            Assert.Equal(new[] { "General_Cupboard_Close", "General_Cupboard_Open" }, scene.Sounds);

            // Full, the board dips and rises with no new item; emptied, the hint pulses again.
            scene.Tap(V(-4, 3));
            scene.Wait(2.5f);
            Assert.Equal(4, scene.Sounds.Count);
            Assert.Single(Object.FindObjectsOfType<ItemDraggable>());
            Assert.Equal(0f, glow.color.a);
            // Dragging the item off empties the board, and the hint shows again.
            scene.Drag(V(0, 0), V(4, 0));
            Assert.True(glow.color.a > 0.5f);
        }

        [Fact]
        public void GreenBoardBouncesOnATapOrALandingItem()
        {
            PetsParkMechworkGreen green = scene.Add<PetsParkMechworkGreen>("Green");
            Transform board = scene.Add("Board", 0, 0, green.transform).transform;
            scene.Area<TownBounceSlot>("Spring", 0, 0, board);
            PetsParkHint hint = Hint();
            Set(green, "bounceBoard", board, "hint", hint, "tapChecker", Button());
            ItemDraggable ball = scene.Item<ItemDraggable>("Ball", -3, -3);
            scene.Start();

            // The tap hides the hint and lifts the board to about 1 within 0.4 s. It has settled
            // back at 0 by the next tap's wait.
            scene.Tap(V(-4, 3));
            Assert.Equal(0f, hint.GetComponent<SVGRenderer>().color.a);
            scene.Wait(0.4f);
            Assert.Equal(1f, board.position.y, 1);
            scene.Tap(V(-4, 3));
            scene.Wait(0.5f);
            Assert.Equal(0f, board.position.y);
            // The ball dropped on the spring plays a second SpringRider sound and is thrown to (2,
            // 0).
            scene.Drag(V(-3, -3), V(0, 0));
            Assert.Equal(new[] { "General_SpringRider", "General_SpringRider" }, scene.Sounds);
            Assert.Equal(V(2, 0), ball.transform.position);
        }

        [Fact]
        public void YellowDoorStartsOpenOnItsAnimalAndTouchesHideOrShowIt()
        {
            PetsParkMechworkYellow yellow = scene.Add<PetsParkMechworkYellow>("Yellow");
            StreetSVGAnimator door = scene.Animator("Door", 4, yellow.transform);
            // Sorting order 10 is set before Start so the test can see Start change it to 7.
            door.SvgRender.sortingOrder = 10;
            ActionAreaAttach nook = scene.Area<ActionAreaAttach>("Nook", 0, 0, yellow.transform);
            Animal owl = Pet("Owl", 0, 0);
            owl.transform.SetParent(nook.transform);
            // The owl is held before Start, so the door starts fully open and no sound plays.
            nook.PossessedObjects.Add(owl);
            Set(yellow, "doorAnimator", door, "area", nook, "hint", Hint(),
                "closedReceiver", scene.Area<DPRaycastReceiver>("Closed", -4, 3, yellow.transform),
                "openReceiver", scene.Area<DPRaycastReceiver>("Open", -4, 3, yellow.transform));
            ItemDraggable ball = scene.Item<ItemDraggable>("Ball", 4, 0);
            scene.Start();

            Assert.Equal(1f, door.progress);
            Assert.Equal(7, door.SvgRender.sortingOrder);
            Assert.Empty(scene.Sounds);
            // The tap closes the door: the owl is lowered to -2.5 and hidden. The ball dropped
            // meanwhile is refused, so only the owl is held.
            scene.Tap(V(-4, 3));
            scene.Wait(0.5f);
            Assert.Equal(0f, door.progress);
            Assert.Equal(-2.5f, owl.transform.position.y, 3);
            Assert.False(owl.GetComponent<SVGRenderer>().enabled);
            scene.Drag(V(4, 0), V(0, -2.5f));
            Assert.Equal(new SaveableObject[] { owl }, nook.PossessedObjects);
            // The next tap opens the door again, and the owl returns to 0 and shows.
            scene.Tap(V(-4, 3));
            scene.Wait(0.6f);
            Assert.Equal(1f, door.progress);
            Assert.Equal(0f, owl.transform.position.y, 3);
            Assert.True(owl.GetComponent<SVGRenderer>().enabled);
            Assert.Equal(new[] { "General_Door_Plastic_Swing_Close", "General_Door_Plastic_Swing_Open" }, scene.Sounds);
        }

        [Fact]
        public void RattanBushRollsDownByItselfAndUpAgainOnOneTouch()
        {
            PetsParkTreeRattan bush = scene.Add<PetsParkTreeRattan>("Bush");
            StreetSVGAnimator idle = scene.Animator("Idle", 4, bush.transform);
            StreetSVGAnimator roll = scene.Animator("Roll", 4, bush.transform);
            scene.Area<DPRaycastReceiver>("Touch", 0, 0, bush.transform);
            Set(bush, "idleAnimator", idle, "tapAnimator", roll,
                "effect", Set(scene.Add<EffectController>("Leaves", 0, 0, bush.transform), "duration", 1f));
            scene.Start();

            // The tap rolls the bush up within 0.3 s and plays the leaves effect. Within 10 s it
            // rolls back to idle by itself.
            scene.Tap(Vector3.zero);
            scene.Wait(0.3f);
            Assert.True(roll.progress == 1 && roll.SvgRender.enabled && !idle.SvgRender.enabled);
            Assert.True(Effect(bush).isPlaying());
            scene.Wait(10f);
            Assert.True(roll.progress == 0 && idle.SvgRender.enabled && !roll.SvgRender.enabled);
            scene.Tap(Vector3.zero);
            scene.Wait(0.3f);
            Assert.Equal(1f, roll.progress);
            // A tap while rolled up rolls the bush back at once. Only the two roll-ups played the
            // bush sound.
            scene.Tap(Vector3.zero);
            scene.Wait(0.3f);
            Assert.Equal(0f, roll.progress);
            Assert.Equal(new[] { "AmusementPark_Bush", "AmusementPark_Bush" }, scene.Sounds);
        }

        [Fact]
        public void AmbulancePanelsSlideInTurnAndTheAmbientLoopFollows()
        {
            PetsHospitalAmbulanceDoor door = scene.Add<PetsHospitalAmbulanceDoor>("Ambulance");
            Transform left = scene.Add("Left", 0, 0, door.transform).transform;
            Transform right = scene.Add("Right", 1.6f, 0, door.transform).transform;
            // The left panel slides from 0 to -1.6 and the right panel from 1.6 to 3.2.
            Set(door, "firstDoor", left, "secondDoor", right, "firstDoorOpenX", -1.6f, "secondDoorOpenX", 3.2f);
            PetsParkAmbientPlayer ambient = scene.Add<PetsParkAmbientPlayer>("Ambient");
            Set(ambient, "ambientCloseDoor", "Park_Closed_Loop", "ambientOpenDoor", "Park_Open_Loop", "door", door);
            scene.Start();

            scene.Wait(0.9f);
            // When opening, the left panel completes its slide within 0.26 s while the right panel
            // has barely moved. The right one is done by 0.52 s.
            door.ToggleDoor();
            scene.Wait(0.26f);
            Assert.True(left.localPosition.x == -1.6f && right.localPosition.x < 1.8f);
            scene.Wait(0.26f);
            Assert.Equal(3.2f, right.localPosition.x);
            // When closing, the order is reversed: right first, then left.
            door.ToggleDoor();
            scene.Wait(0.26f);
            Assert.True(left.localPosition.x < -1.4f && right.localPosition.x == 1.6f);
            scene.Wait(0.26f);
            Assert.Equal(0f, left.localPosition.x);
            var loops = scene.Manager.SoundPlayer.Records;
            Assert.Equal(new[] { "Park_Closed_Loop", "Park_Open_Loop", "Park_Closed_Loop" }, scene.Sounds);
            Assert.True(!loops[0].IsPlaying && !loops[1].IsPlaying && loops[2].IsPlaying);
            // Mathf.Repeat folds the start-time gap to the nearest whole second, so a gap of 1.9 s
            // gives Repeat(2.4, 1) - 0.5 = -0.1. The check therefore wants the closed loop to
            // restart a whole number of seconds after its first start.
            Assert.Equal(0f, Mathf.Repeat(loops[2].StartTime - loops[0].StartTime + 0.5f, 1) - 0.5f, 3);
        }

        [Fact]
        public void DrawerTakesItemsOnlyWhileOpenAndHidesThemShut()
        {
            PetsHospitalCabinetArea drawer = Drawer("Drawer", 0);
            PetsHospitalCabinetArea upper = Drawer("Upper", 4);
            Set(drawer, "upperDrawer", upper);
            ItemDraggable ball = scene.Item<ItemDraggable>("Ball", 4, 0);
            scene.Item<ItemDraggable>("Cup", 4, -3);
            scene.Start();

            // The ball is dropped while the drawer is shut. The second of the two touches lands
            // mid-slide and plays no sound.
            scene.Drag(V(4, 0), Vector3.zero);
            drawer.OnTouch();
            drawer.OnTouch();
            scene.Wait(0.5f);
            Assert.Equal(-0.2f, drawer.transform.Find("Cover").position.y, 3);
            // With the drawer open, the ball is nudged inside it.
            scene.Drag(Vector3.zero, V(0.5f, 0));
            // Opening the upper drawer plays the second open sound. The cup dropped after it is
            // not taken, so the drawer holds only the ball.
            upper.OnTouch();
            scene.Drag(V(4, -3), V(-0.5f, 0));
            Assert.Equal(new SaveableObject[] { ball }, drawer.PossessedObjects);
            // On closing, the ball is still visible at 0.4 s. By 0.6 s both it and the linker's
            // collider are off.
            drawer.OnTouch();
            scene.Wait(0.4f);
            Assert.True(ball.GetComponent<SVGRenderer>().enabled);
            scene.Wait(0.2f);
            Assert.False(ball.GetComponent<SVGRenderer>().enabled || drawer.transform.Find("Linker").GetComponent<Collider2D>().enabled);
            Assert.Equal(new[] { "General_Cupboard_Open", "General_Cupboard_Open", "General_Cupboard_Close" }, scene.Sounds);
        }

        [Fact]
        public void SwingRocksWhileTakenThenLowerUntilItStops()
        {
            PetsHospitalSwingSlot swing = scene.Area<PetsHospitalSwingSlot>("Swing", 0, 0);
            Transform pivot = scene.Add("Pivot", 0, 3).transform;
            Set(swing, "pivot", pivot);
            scene.Item<ItemDraggable>("Bear", 4, 0);
            scene.Start();

            // The empty swing stays still over 2 s. Once the bear is taken, the swing rocks out to
            // 10 degrees.
            Assert.Equal(0f, Peak(pivot, 2));
            scene.Drag(V(4, 0), Vector3.zero);
            Assert.Equal(10f, Peak(pivot, 3), 0);
            scene.Drag(Vector3.zero, V(4, 0));
            // After the bear leaves, the peaks of successive windows fall to 6, 4, 2 and then 0
            // degrees.
            float[] peaks = { Peak(pivot, 1), Peak(pivot, 1), Peak(pivot, 1.5f), Peak(pivot, 1) };
            Assert.Equal(new[] { 6f, 4f, 2f, 0f }, System.Array.ConvertAll(peaks, p => Mathf.Round(p)));
        }

        [Fact]
        public void WheelBalloonAndDisplayRunOnTheirOwn()
        {
            PetsParkBGFerrisWheel wheel = scene.Add<PetsParkBGFerrisWheel>("Wheel");
            Transform cabin = scene.Add("Cabin", 3, 0, wheel.transform).transform;
            Set(wheel, "rotateTransform", wheel.transform, "cabins", new[] { cabin });
            PetsParkFireBalloon balloon = scene.Add<PetsParkFireBalloon>("Balloon");
            // The balloon moves within a 10 by 6 area centred on (0, 2).
            Set(balloon, "moveArea", Collider(scene.Add<SVGRenderer>("Sky", 0, 2), 10, 6), "speed", 2f);
            PetsHospitalLED led = scene.Add<PetsHospitalLED>("LED");
            SVGRenderer[] digits = { scene.Add<SVGRenderer>("D"), scene.Add<SVGRenderer>("D"), scene.Add<SVGRenderer>("D") };
            SVGRenderer animal = scene.Add<SVGRenderer>("Animal", 0, 0, led.transform);
            Set(led, "displayTransform", animal.transform,
                "startPoint", scene.Add("Start", -6).transform,
                "stopPoint", scene.Add("Stop", 0).transform,
                "outPoint", scene.Add("Out", 6).transform, "numberRenders", digits,
                "animalRender", animal,
                "numberAssets", Arts(10),
                "animalAssets", Arts("cat", "dog", "owl"));
            scene.Start();
            Vector3 from = balloon.transform.position;

            scene.Wait(1f);
            // The counter reads as the digit assets' names joined in order.
            System.Func<string> number = () => string.Concat(System.Array.ConvertAll(digits, d => d.vectorGraphics.name));
            Assert.Equal("001", number());
            Assert.Equal(0f, animal.transform.localPosition.x, 3);
            string first = animal.vectorGraphics.name;
            // After 1 s the balloon still sits at its start on the area's edge. That is a side
            // edge, |x| = 5, within 2.4 of the centre height, or else the top or bottom edge, 3
            // from it.
            Assert.Equal(from, balloon.transform.position);
            Assert.True(Mathf.Abs(from.x) == 5 ? Mathf.Abs(from.y - 2) <= 2.4f : Mathf.Abs(from.y - 2) == 3);
            // After 8 more seconds: the counter reads 002 and a different animal shows. The wheel
            // stands at 90 degrees, which carries the cabin from (3, 0) up to y = 3 while keeping
            // it upright.
            scene.Wait(8f);
            Assert.Equal("002", number());
            Assert.NotEqual(first, animal.vectorGraphics.name);
            Assert.Equal(90f, wheel.transform.eulerAngles.z, 0);
            Assert.Equal(3f, cabin.position.y, 2);
            Assert.Equal(0f, Mathf.DeltaAngle(0, cabin.eulerAngles.z), 3);
            Assert.NotEqual(from, balloon.transform.position);
        }

        /// <summary>
        /// The machine's lever at (5, -3) and its body's touch area at (0, -4).
        /// </summary>
        private DPRaycastReceiver Lever(PetsParkMachine machine)
        {
            PetsParkMachineButton button = scene.Add<PetsParkMachineButton>("Button", 0, 0, machine.transform);
            DPRaycastReceiver lever = scene.Area<DPRaycastReceiver>("Lever", 5, -3, button.transform);
            DPRaycastReceiver body = scene.Area<DPRaycastReceiver>("Body", 0, -4, button.transform);
            // The body is returned so the ferris wheel's drag can list it as a receiver.
            Set(button, "buttonReceiver", lever, "machineReceiver", body,
                "buttonRender", lever.gameObject.AddComponent<SVGRenderer>(), "joystick", lever.transform);
            return body;
        }

        /// <summary>
        /// Presses the body at (0, -4) and moves the finger round the origin by the step (degrees) a frame
        /// for 7 frames, keeping it down.
        /// </summary>
        private void Arc(float step)
        {
            scene.Press(V(0, -4));
            for (int i = 1; i <= 7; i++)
            {
                // Each move turns the press point round the origin. With a step of 2, the seventh
                // move sits 14 degrees round, and the caller lifts finger 0 when done.
                scene.Move(Quaternion.Euler(0, 0, step * i) * V(0, -4));
            }
        }

        private PetsParkMachineSeat Seat(string name, float x, float y, Transform parent)
        {
            PetsParkMachineSeat seat = scene.Area<PetsParkMachineSeat>(name, x, y, parent);
            // The seat's sparkle is what Effect finds to tell which seat is celebrating.
            scene.Add<EffectController>("Sparkle", x, y, seat.transform);
            return seat;
        }

        private static EffectController Effect(Component c)
        {
            // GetComponentInChildren searches the component's own object too, so it also finds an
            // effect there.
            return c.GetComponentInChildren<EffectController>();
        }

        /// <summary>
        /// An animal whose face (normal or happy) shows on its own renderer.
        /// </summary>
        private Animal Pet(string name, float x, float y)
        {
            Animal pet = scene.Item<Animal>(name, x, y);
            SVGRenderer face = pet.GetComponent<SVGRenderer>();
            // The faces run in the order normal, happy, and the renderer starts on normal.
            SVGAsset[] faces = Arts("normal", "happy");
            face.vectorGraphics = faces[0];
            Set(pet, "animalVisual", pet.gameObject.AddComponent<AnimalVisual>());
            Set(pet.AnimalVisual, "faceRender", face, "faces", faces);
            return pet;
        }

        private static string Face(Component pet)
        {
            // The current face asset's name, which is "normal" or "happy".
            return pet.GetComponent<SVGRenderer>().vectorGraphics.name;
        }

        private PetsHospitalCabinetArea Drawer(string name, float y)
        {
            PetsHospitalCabinetArea drawer = scene.Area<PetsHospitalCabinetArea>(name, 0, y);
            // The cover starts one unit above the drawer, and the linker has a 1 by 1 collider.
            Set(drawer, "cover", scene.Add("Cover", 0, y + 1, drawer.transform).transform,
                "linker", Collider(scene.Add<SVGRenderer>("Linker", 0, y, drawer.transform), 1, 1));
            return drawer;
        }

        /// <summary>
        /// The widest angle the transform swings to over the next seconds.
        /// </summary>
        private static float Peak(Transform t, float seconds)
        {
            float peak = 0;
            // Steps run at 60 a second, so 1.5 s is 90 frames. Each frame keeps the largest
            // absolute angle from 0.
            for (int i = 0; i < seconds * 60; i++)
            {
                EngineHost.Step();
                peak = Mathf.Max(peak, Mathf.Abs(Mathf.DeltaAngle(0, t.localEulerAngles.z)));
            }
            return peak;
        }

        private DPTapChecker Button()
        {
            // A tap checker on a receiver at (-4, 3), the spot these tests tap to work a
            // mechanism.
            return scene.Area<DPRaycastReceiver>("Button", -4, 3).gameObject.AddComponent<DPTapChecker>();
        }

        private PetsParkHint Hint()
        {
            // A hint at (0, 2), whose renderer alpha the tests read as the hint's visibility.
            return scene.Add<SVGRenderer>("Hint", 0, 2).gameObject.AddComponent<PetsParkHint>();
        }
    }
}
