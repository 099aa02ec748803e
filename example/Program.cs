/*
 * Drives the example from the console in place of the Unity player. It builds the scene with
 * Scene.Build, steps one frame, and then reads lines until quit or end of input. Each line is
 * split into words and passed to Input, which steps frames, fakes pointer events at an x position,
 * changes controller state, or switches the reported network reachability. A status line from
 * Status follows every line, and the command list is also reprinted when Input rejects the line.
 */
using System;
using Telretor.Application;
using Telretor.Application.Misc;
using UnityEngine;

namespace Telretor.Example
{
    /// <summary>
    /// The start: plays the Unity player's part. It builds the scene, steps frames of 1/60 s and
    /// turns each typed line into the input a player gives.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// One frame's time in seconds, given to Frame.Step; frames 60 therefore advances one
        /// second.
        /// </summary>
        public const float Step = 1f / 60;

        const string Commands = "commands: frames N | press X | move X | release | state NAME | pause | resume | select BALL|PLATE|SONG INDEX | continue | offline | online | quit";

        public static void Main(string[] args)
        {
            Controller controller = Scene.Build();
            Frame.Step(Step);
            Console.WriteLine(Commands);
            Console.WriteLine(Status(controller));

            string line;
            // ReadLine gives null at the end of input, which ends the loop just as quit does.
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries drops the empty words that repeated spaces would leave. A
                // blank or all-space line gives no words and is skipped without a status.
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") break;
                // An unknown or malformed line reprints the command list; the status is printed
                // either way.
                if (!Input(controller, words)) Console.WriteLine(Commands);
                Console.WriteLine(Status(controller));
            }
        }

        /// <summary>
        /// One typed line. False when the line is not a command.
        /// </summary>
        public static bool Input(Controller controller, string[] words)
        {
            // Missing words raise IndexOutOfRangeException, bad numbers raise FormatException, and
            // unknown enum names raise ArgumentException; the catch turns all three into false.
            try
            {
                switch (words[0])
                {
                    case "frames":
                        // A count of 0 or below steps nothing but still counts as a command.
                        for (int i = int.Parse(words[1]); i > 0; i--) Frame.Step(Step);
                        return true;
                    case "press":
                        // Only x carries the typed value; y and z of the pointer are 0.
                        UnityEngine.Input.mousePosition = new Vector3(float.Parse(words[1]), 0, 0);
                        controller.control.OnPointerDown();
                        return true;
                    case "move":
                        UnityEngine.Input.mousePosition = new Vector3(float.Parse(words[1]), 0, 0);
                        controller.control.OnPointerMove();
                        return true;
                    case "release":
                        controller.control.OnPointerUp();
                        return true;
                    case "state":
                        // Names match without regard to case, so state game picks GAME.
                        controller.ChangeState((Controller.State) Enum.Parse(typeof(Controller.State), words[1], true));
                        return true;
                    case "pause":
                        // Outside GAME the line counts as no command, and the command list is
                        // reprinted.
                        if (controller.state != Controller.State.GAME) return false;
                        controller.Pause();
                        return true;
                    case "resume":
                        if (!controller.IsPause()) return false;
                        // The pause popup is hidden first, then the controller resumes.
                        controller.popups.pause.Hide();
                        controller.Resume();
                        return true;
                    case "select":
                        // For example, select ball 2 asks the store for item 2 of type BALL. A
                        // null answer makes the line not a command.
                        Item item = controller.controllers.store.GetItemByIndex((Item.Type) Enum.Parse(typeof(Item.Type), words[1], true), int.Parse(words[2]));
                        if (item == null) return false;
                        controller.screens.store.Select(item);
                        // Write adds no newline, so the store label runs straight into the status
                        // line printed next.
                        Console.Write(controller.screens.store.text.GetComponent<UnityEngine.UI.Text>().text);
                        return true;
                    case "continue":
                        // Only accepted while the revive screen is created.
                        if (!controller.screens.revive.states.create) return false;
                        controller.screens.revive.Continue();
                        return true;
                    case "offline":
                        // Changes what Application.internetReachability reports until online is
                        // typed.
                        UnityEngine.Application.internetReachability = NetworkReachability.NotReachable;
                        return true;
                    case "online":
                        UnityEngine.Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException || exception is ArgumentException)
            {
                return false;
            }
        }

        public static string Status(Controller controller)
        {
            // Shows state, score and best, currency, games, the current mission's index,
            // description and state, and how many plates the plate pool reports as created and
            // still alive.
            Counter.Values values = controller.counter.values;
            return "state " + controller.state + " | score " + values.score.current + " | best " + values.score.best
                + " | currency " + values.currency + " | games " + values.games
                + " | mission " + controller.controllers.mission.GetCurrentMissionIndex() + " " + controller.controllers.mission.GetCurrentMissionDescription()
                + " " + controller.controllers.mission.GetCurrentMission().state
                + " | plates " + controller.elements.plate.GetElements().Count;
        }
    }
}
