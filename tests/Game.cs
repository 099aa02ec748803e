using System;
using System.IO;
using Telretor.Application;
using Telretor.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telretor.Tests
{
    /// <summary>
    /// A fresh scene over a fresh save folder, stepped as the program steps it.
    /// </summary>
    public class Game
    {
        public Controller controller;

        public Game()
        {
            string folder = Path.Combine(Path.GetTempPath(), "telretor-tests");
            System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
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
    }

    public class Jobs
    {
        [Fact]
        public void StartUp()
        {
            Game game = new Game();
            Assert.Equal(Controller.State.MENU, game.controller.state);
        }
    }
}
