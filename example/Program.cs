// The start: the host's part, played on the Unity stand-in. Unity would load the pets park's scene
// and run the scripts; scenes are not written here, so this builds the park's ticket machine and
// gate in code from the game's classes, sets their fields as a loaded scene would, and plays a
// finger that drags a ticket into the machine. All that it prints is computed by the game's classes.
using System;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // The builder is registered before LoadScene so that loading "PetsPark" can find it; the
        // Step lets the new objects run Start, which is where DPDrag2D subscribes to the ticket's
        // receiver, so a press before it would not be heard.
        EngineHost.RegisterScene("PetsPark", BuildPark);
        UnityEngine.SceneManagement.SceneManager.LoadScene("PetsPark");
        EngineHost.Step();
        Console.WriteLine("Scene PetsPark started: " + (TownLoader.IsLoading() ? "loading" : "initialized"));

        ItemDraggable ticket = GameObject.FindObjectOfType<ItemDraggable>();
        PetsParkGateTicketArea machine = GameObject.FindObjectOfType<PetsParkGateTicketArea>();
        PetsParkGate gate = GameObject.FindObjectOfType<PetsParkGate>();
        Console.WriteLine("Ticket at " + ticket.transform.position + ", machine at " + machine.transform.position);

        // The player's finger: press the ticket, move it onto the machine, lift.
        Vector3 from = ticket.transform.position;
        Vector3 to = machine.transform.position;
        // Presses at the ticket's centre, inside its 1 x 0.5 collider; in the next step DPInput
        // hands the touch to the receivers there, and DPDrag2D records the press point and the
        // grab offset.
        EngineHost.PressFinger(0, Camera.main.WorldToScreenPoint(from));
        EngineHost.Step();
        // Ten moves, each a tenth of the way: for i = 1 the finger is at (-2.5, -0.9, 0), and for
        // i = 10 it is at (2, 0, 0) on the machine. The ticket starts following once the finger is
        // more than 10 pixels from the press point.
        for (int i = 1; i <= 10; i++)
        {
            EngineHost.MoveFinger(0, Camera.main.WorldToScreenPoint(Vector3.Lerp(from, to, i / 10f)));
            EngineHost.Step();
        }
        EngineHost.LiftFinger(0);
        Console.WriteLine("Finger lifted over the machine, ticket at " + ticket.transform.position);

        // Six runs of 0.25 s sample the ticket's position over 1.5 s after the lift.
        for (int i = 0; i < 6; i++)
        {
            EngineHost.Run(0.25f);
            Console.WriteLine(string.Format("t={0:0.00}s ticket at {1}", Time.time, ticket.transform.position));
        }
        PrintSounds();
        PrintGate(gate);

        // The later run and print show the sounds and gate renderers that change after those 1.5
        // s.
        EngineHost.Run(3f);
        Console.WriteLine(string.Format("t={0:0.00}s, 3 s later:", Time.time));
        PrintSounds();
        PrintGate(gate);
    }

    /// <summary>
    /// Index of the first sound record not yet printed, kept across calls, so each PrintSounds call
    /// prints only the sounds recorded since the previous call.
    /// </summary>
    private static int soundsPrinted;

    private static void PrintSounds()
    {
        var records = LocalSceneManager.Instance.SoundPlayer.Records;
        for (; soundsPrinted < records.Count; soundsPrinted++)
        {
            var sound = records[soundsPrinted];
            Console.WriteLine(string.Format("  sound \"{0}\" at {1} ({2})", sound.Name, sound.Position,
                sound.Parent != null ? sound.Parent.name : "-"));
        }
    }

    private static void PrintGate(PetsParkGate gate)
    {
        // Passing true also lists renderers on inactive children, so a hidden open or closed art
        // still appears, marked on or off.
        foreach (SVGRenderer render in gate.GetComponentsInChildren<SVGRenderer>(true))
        {
            Console.WriteLine("  gate renderer " + render.name + ": " + (render.enabled ? "on" : "off")
                + (render.vectorGraphics != null ? ", shows " + render.vectorGraphics.name : ""));
        }
    }

    /// <summary>
    /// The park scene as Unity would load it: camera, scene manager, gate, ticket machine, ticket.
    /// </summary>
    private static void BuildPark()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        // The camera sits 10 units in front of the z = 0 plane where every object is placed, so
        // screen points map back to that plane.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // SetField fills private serialized fields, as a loaded scene would.
        EngineHost.SetField(new GameObject("LocalSceneManager").AddComponent<LocalSceneManager>(), "mainCamera", camera);

        PetsParkGate gate = new GameObject("Gate").AddComponent<PetsParkGate>();
        gate.transform.position = new Vector3(4f, 0f, 0f);
        StreetSVGAnimator animator = Child("GateAnimation", gate.transform, Vector3.zero).AddComponent<StreetSVGAnimator>();
        SVGAsset[] frames = new SVGAsset[4];
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i] = ScriptableObject.CreateInstance<SVGAsset>();
            frames[i].name = "GateFrame" + i;
        }
        EngineHost.SetField(animator, "frames", frames);
        EngineHost.SetField(animator, "svgRenderer", animator.gameObject.AddComponent<SVGRenderer>());
        EngineHost.SetField(gate, "animator", animator);
        // The open art starts disabled and the closed art enabled, so the gate starts out drawn
        // closed.
        EngineHost.SetField(gate, "openRenders", new[] { Renderer("GateOpen", gate.transform, false) });
        EngineHost.SetField(gate, "closedRenders", new[] { Renderer("GateClosed", gate.transform, true) });

        PetsParkGateTicketArea machine = new GameObject("TicketMachine").AddComponent<PetsParkGateTicketArea>();
        machine.transform.position = new Vector3(2f, 0f, 0f);
        // A 1.5 x 1.5 box around (2, 0) spans x 1.25 to 2.75 and y -0.75 to 0.75, so the finger's
        // end point lies inside it.
        machine.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        EngineHost.SetField(machine, "gate", gate);
        // A child 0.8 above the unscaled machine, at world (2, 0.8, 0).
        EngineHost.SetField(machine, "insertPosition", Child("InsertPosition", machine.transform, new Vector3(0f, 0.8f, 0f)).transform);

        ItemDraggable ticket = new GameObject("Ticket").AddComponent<ItemDraggable>();
        ticket.transform.position = new Vector3(-3f, -1f, 0f);
        ticket.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
        ticket.gameObject.AddComponent<SVGRenderer>();
        // DPDrag2D requires a DPRaycastReceiver, so adding it also adds the receiver that its drag
        // listens to.
        ticket.gameObject.AddComponent<DPDrag2D>();
    }

    private static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the child's local values rather than its world placement, so the
        // localPosition set next is an offset from the parent.
        child.transform.SetParent(parent, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    private static SVGRenderer Renderer(string name, Transform parent, bool enabled)
    {
        SVGRenderer render = Child(name, parent, Vector3.zero).AddComponent<SVGRenderer>();
        render.enabled = enabled;
        return render;
    }
}
