using System;
using System.IO;
using Telretor.Application;
using Telretor.Example;
using Telretor.Platform;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telretor.Tests
{
    /// <summary>
    /// A fresh scene over a fresh save folder, stepped and played as the program does it.
    /// </summary>
    public class Game
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "telretor-tests");

        public Controller controller;

        bool pressed;
        float origin;

        public Game(Action saved = null)
        {
            Fresh();
            if (saved != null) saved();
            controller = Scene.Build();
            Frames(1);
        }

        /// <summary>
        /// No saved values, online, sound on, ads enabled with their counters at 0, the promotion
        /// already seen.
        /// </summary>
        public static void Fresh()
        {
            Directory.CreateDirectory(Folder);
            System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
            PlayerPrefs.DeleteAll();
            Ad.state = Ad.State.ENABLE;
            Ad.counters = default(Ad.Counters);
            Telretor.Audio.Music.state = Telretor.Audio.Music.State.PLAY;
            UnityEngine.Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Telretor.Application.Screens.Promotion.shown = true;
        }

        /// <summary>
        /// The program started again over the same saved values.
        /// </summary>
        public void Restart()
        {
            controller = Scene.Build();
            Frames(1);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame.Step(Program.Step);
        }

        public void Type(string line)
        {
            Assert.True(Program.Input(controller, line.Split(' ')), line);
        }

        /// <summary>
        /// From the menu into a run: prepare, then a press.
        /// </summary>
        public void Start()
        {
            Type("state PREPARE");
            Frames(2);
            Type("press 540");
            pressed = false;
            Assert.Equal(Controller.State.GAME, controller.state);
        }

        /// <summary>
        /// Plays as a player would for up to the given frames while the run lasts: drags the ball
        /// over the next plate ahead, or, when away is set, to the other side of the lane.
        /// </summary>
        public void Play(int frames, bool away = false, Func<bool> until = null)
        {
            for (int i = 0; i < frames && controller.state == Controller.State.GAME; i++)
            {
                if (until != null && until()) return;
                Node next = Next();
                if (next != null)
                {
                    if (!pressed)
                    {
                        Type("press 540");
                        pressed = true;
                        origin = controller.character.transform.position.x;
                    }
                    float x = next.transform.position.x;
                    if (away) x = x > 0 ? -5 : 5;
                    Type("move " + (540 + (x - origin) * controller.control.scale));
                }
                Frames(1);
            }
        }

        /// <summary>
        /// The plate the ball lands on next.
        /// </summary>
        public Node Next()
        {
            float z = controller.character.transform.position.z;
            Node next = null;
            foreach (Node plate in controller.elements.plate.GetElements())
                if (plate.transform.position.z > z - 0.3f && (next == null || plate.transform.position.z < next.transform.position.z)) next = plate;
            return next;
        }

        /// <summary>
        /// Steers off the plates until the run is lost, then waits out the routing and the ball's
        /// one-second shrink.
        /// </summary>
        public void Lose()
        {
            Play(600, true);
            Assert.Equal(Controller.State.LOSE, controller.state);
            Frames(70);
        }
    }
}
