/*
 * Drives one end-to-end scenario per game feature through the Game helper. Each test builds a
 * fresh scene over a cleared save folder, sometimes seeding PlayerPrefs before the scene loads. It
 * then types commands into Program.Input, steps frames, and asserts on the controller, Storage and
 * the static Ad counters. PlayerPrefs, the Ad statics and environment variables are process-wide,
 * so the tests rely on the assembly-wide switch that turns off parallel runs, and a test that sets
 * an environment variable clears it in a finally block. Frame counts passed to Play and Lose are
 * upper bounds, since both stop when the run leaves GAME.
 */
using System;
using System.IO;
using System.Linq;
using Heyzap;
using Telretor.Application;
using Telretor.Application.Misc;
using Telretor.Platform;
using UnityEngine;
using Xunit;

namespace Telretor.Tests
{
    /// <summary>
    /// One test for each job the game does, run through the example's scene as the program
    /// runs it.
    /// </summary>
    public class Jobs
    {
        [Fact]
        public void StartUpLoadsSavedValuesAndGoesToTheMenu()
        {
            // The seeding lambda runs inside the Game constructor after the save folder and
            // PlayerPrefs are cleared and before Scene.Build, so start-up reads these values.
            Game game = new Game(() =>
            {
                PlayerPrefs.SetInt("values.score.best", 7);
                PlayerPrefs.SetInt("values.currency", 12);
                PlayerPrefs.SetInt("values.games", 4);
                PlayerPrefs.SetInt("missions.index", 2);
            });
            Controller c = game.controller;

            Assert.Equal(Controller.State.MENU, c.state);
            Assert.Equal(7, c.counter.values.score.best);
            Assert.Equal(12, c.counter.values.currency);
            // Start-up adds one to the saved 4 games.
            Assert.Equal(5, c.counter.values.games);
            // The saved mission index is one lower than GetCurrentMissionIndex reports: a saved 2
            // reads back as 3, the same offset the mission tests see.
            Assert.Equal(3, c.controllers.mission.GetCurrentMissionIndex());
            Assert.Equal(6, c.controllers.songs.leves.Count);
            Assert.Equal(6, c.controllers.store.GetItemsCount(Item.Type.SONG));
            // The store text lists ball 1 as locked behind 10 currency, the price the store test
            // later pays out of 25 to leave 15.
            Assert.Contains("BALL 1 LOCKED CURRENCY 10", c.screens.store.text.GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(HZInterstitialAd.IsAvailable());
            Assert.True(c.screens.menu.states.create);
        }

        [Fact]
        public void PlayARunScoresEachLandingAndFollowsTheBall()
        {
            // A saved best of 3 makes reaching 5 a new best, which is what raises the score
            // notification checked below.
            Game game = new Game(() => PlayerPrefs.SetInt("values.score.best", 3));
            Controller c = game.controller;
            game.Start();
            // The until check stops play the moment the score reaches 5, so the run is still in
            // GAME when asserted.
            game.Play(300, false, () => c.counter.values.score.current == 5);

            Assert.Equal(Controller.State.GAME, c.state);
            Assert.Equal(5, c.counter.values.score.current);
            Assert.Equal(c.counter.values.score.current, c.counter.values.score.best);
            // Some plate must lie more than 40 units beyond the ball, so the track keeps being
            // laid ahead of it.
            Assert.Contains(c.elements.plate.GetElements(), plate => plate.transform.position.z > c.character.transform.position.z + 40);
            // The camera parent stays at most 0.3 behind the ball on z.
            Assert.InRange(c.character.transform.position.z - c.cameras.parent.transform.position.z, 0, 0.3f);
            Assert.True(c.controllers.notifications.score.states.create);
            Assert.True(c.controllers.songs.audioSource.isPlaying);
        }

        [Fact]
        public void LosingSavesAndRoutesToTheFinish()
        {
            Game game = new Game();
            Controller c = game.controller;
            game.Start();
            game.Play(150);
            // Without the raised score the revive test sets, this lose is expected to route
            // straight to FINISH.
            game.Lose();

            Assert.Equal(Controller.State.FINISH, c.state);
            Assert.True(c.screens.finish.states.create);
            Assert.Equal(c.counter.values.score.best, Storage.GetInt("values.score.best"));
            // No games were seeded, so the saved games count is 1.
            Assert.Equal(1, Storage.GetInt("values.games"));
        }

        [Fact]
        public void ReviveWatchesAVideoAndKeepsTheScoreOnce()
        {
            Game game = new Game();
            Controller c = game.controller;
            game.Start();
            game.Play(60);
            // Forcing the score to 250 is what gets REVIVE offered on losing here; the routing
            // test shows the same score going to FINISH when offline.
            c.counter.values.score.current = 250;
            game.Lose();
            Assert.Equal(Controller.State.REVIVE, c.state);

            // continue watches a video; the run is back in PREPARE at once with time scale 1, and
            // a press then starts it again.
            game.Type("continue");
            Assert.Equal(Controller.State.PREPARE, c.state);
            Assert.Equal(1f, Time.timeScale);
            game.Frames(2);
            game.Type("press 540");
            game.Play(120);
            // The score carries on from 250 instead of restarting.
            Assert.True(c.counter.values.score.current > 250);

            // A second lose in the same run goes to FINISH, so revive is offered once.
            game.Lose();
            Assert.Equal(Controller.State.FINISH, c.state);
            game.Start();
            // A new run clears the revived score.
            Assert.Equal(0, c.counter.values.score.current);
        }

        [Fact]
        public void LandingOnTheSongsLastPlateStartsEndlessMode()
        {
            Game game = new Game();
            Controller c = game.controller;
            // Setting the level's start to 1.5 seconds makes the resume point checkable: once
            // endless mode begins, the music must sit at exactly that time.
            c.controllers.songs.GetCurrentLevel().start = 1.5f;
            game.Start();
            float speed = c.controllers.songs.speed;
            // Up to 1500 frames, stopping the moment endless mode is on after landing on the
            // song's last plate.
            game.Play(1500, false, () => c.controllers.songs.gameMode == GameMode.ENDLESS);

            Assert.Equal(GameMode.ENDLESS, c.controllers.songs.gameMode);
            Assert.Equal(1.5f, c.controllers.songs.audioSource.time);
            // loopCount is 1 after the first wrap through the song and is expected back at 0 once
            // a new run starts from the menu.
            Assert.Equal(1, c.counter.values.loopCount);
            Assert.True(c.controllers.songs.speed > speed);
            Assert.True(c.controllers.notifications.endless.states.create);
            // Sixty more frames show the run goes on past the song's end instead of finishing.
            game.Play(60);
            Assert.Equal(Controller.State.GAME, c.state);

            game.Lose();
            game.Type("state MENU");
            game.Start();
            Assert.Equal(0, c.counter.values.loopCount);
        }

        [Fact]
        public void ReachingAMissionGoalCompletesItAndTheNextOneIsSaved()
        {
            Game game = new Game();
            Controller c = game.controller;
            game.Start();
            // The default first mission is expected to complete by plain play within 900 frames.
            game.Play(900, false, () => c.controllers.mission.GetCurrentMission().state == Mission.State.COMPLETE);

            Assert.Equal(Mission.State.COMPLETE, c.controllers.mission.GetCurrentMission().state);
            Assert.True(c.controllers.notifications.mission.states.create);
            game.Lose();
            // The completed mission's reward appears as a currency popup after losing.
            Assert.True(c.popups.currency.mission.states.create);
            game.Type("state FINISH");
            // Reaching FINISH moves the mission on: index 2 reported, 1 saved, one mission counted
            // complete.
            Assert.Equal(2, c.controllers.mission.GetCurrentMissionIndex());
            Assert.Equal(1, Storage.GetInt("missions.index"));
            Assert.Equal(1, c.controllers.mission.GetCompleteMissions());
        }

        [Fact]
        public void TheStoreBuysAndSelectsAndTheSelectionDressesTheRun()
        {
            // 25 currency pays for ball 1 at 10, leaving the 15 asserted and saved below.
            Game game = new Game(() => PlayerPrefs.SetInt("values.currency", 25));
            Controller c = game.controller;
            game.Type("state STORE");
            game.Type("select BALL 1");
            // Plate 2001 is expected to leave the plate look unchanged: the environment's plate
            // index stays 0 and the next plate still shows texture "0".
            game.Type("select PLATE 2001");

            Assert.Equal(15, c.counter.values.currency);
            Assert.Equal(1, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
            // Ball 0 returns to NORMAL once ball 1 is selected.
            Assert.Equal(Item.State.NORMAL, c.controllers.store.GetItemByIndex(Item.Type.BALL, 0).state);
            Assert.Equal(15, Storage.GetInt("values.currency"));
            game.Type("state MENU");
            game.Start();
            // A few frames let the run's ball and plates take on the selected looks.
            game.Frames(5);
            Assert.Equal("1", c.character.ball.GetComponent<Renderer>().material.mainTexture.name);
            Assert.Contains(c.environment.index.plate, new[] { 0 });
            Assert.Equal("0", game.Next().Shape().GetComponent<Renderer>().material.mainTexture.name);
        }

        [Fact]
        public void ASelectedSongAboveFiveIsDownloadedAndPlayedFromTheFile()
        {
            // Files under this folder, at host then path, are what the download reads once
            // WWW_ROOT points here; three bytes are enough to check the saved copy.
            string web = Path.Combine(Game.Folder, "web");
            Directory.CreateDirectory(Path.Combine(web, "songs.cdn.example", "Songs"));
            File.WriteAllBytes(Path.Combine(web, "songs.cdn.example", "Songs", "far-harbour.mp3"), new byte[] { 1, 2, 3 });
            System.Environment.SetEnvironmentVariable("WWW_ROOT", web);
            try
            {
                Game game = new Game();
                // Song index 1 plays the clip named song.2, and the choice survives a restart.
                game.Type("select SONG 1");
                game.Restart();
                Controller c = game.controller;
                Assert.Equal("song.2", c.controllers.songs.audioSource.clip.name);

                // Index 5 maps to level id 6, which is downloaded: three frames let it save 6.mp3
                // in the save folder, play it and close the process popup.
                game.Type("select SONG 5");
                game.Frames(3);
                Assert.Equal(6, c.controllers.songs.GetCurrentLevel().id);
                Assert.Equal("6.mp3", c.controllers.songs.audioSource.clip.name);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Game.Folder, "6.mp3")));
                Assert.False(c.popups.process.states.create);
                // The time step is one beat: 60 seconds over the song's 115 beats per minute,
                // about 0.5217.
                Assert.Equal(60f / 115, c.controllers.songs.timeStep, 4);

                // Switching back to index 1 takes effect at once, without a restart.
                game.Type("select SONG 1");
                Assert.Equal("song.2", c.controllers.songs.audioSource.clip.name);
            }
            finally
            {
                // Cleared so later tests build their scenes without a web root.
                System.Environment.SetEnvironmentVariable("WWW_ROOT", null);
            }
        }

        [Fact]
        public void EveryThirdFinishShowsAnInterstitialAndASquare()
        {
            Game game = new Game();
            Controller c = game.controller;
            // Start-up alone counts one banner.
            Assert.Equal(1, Ad.counters.banner);
            for (int i = 1; i <= 3; i++)
            {
                game.Start();
                game.Type("state FINISH");
                Assert.True(c.screens.finish.states.create);
                // The interstitial counter goes 1, 2, then wraps to 0 on the third finish, when
                // the interstitial is shown; the process popup is closed each time.
                Assert.Equal(i % 3, Ad.counters.interstitial);
                Assert.False(c.popups.process.states.create);
                game.Type("state MENU");
            }
            // After the third finish time scale is back at 1 and the square counter stands at 0.
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, Ad.counters.square);
        }

        [Fact]
        public void PauseFreezesTheRunAndResumeGoesOn()
        {
            Game game = new Game();
            Controller c = game.controller;
            game.Start();
            // Paused right after the start, 60 frames leave the ball's height and the score
            // unchanged.
            game.Type("pause");
            float y = c.character.ball.transform.position.y;
            game.Frames(60);
            Assert.Equal(y, c.character.ball.transform.position.y);
            Assert.Equal(0, c.counter.values.score.current);
            game.Type("resume");
            // 97 frames of play are expected to land on at least one plate.
            game.Play(97);
            Assert.True(c.counter.values.score.current > 0);
            game.Type("pause");
            // Both forward z and bounce height are recorded so the second pause is shown to freeze
            // both.
            float z = c.character.transform.position.z;
            y = c.character.ball.transform.position.y;
            game.Frames(30);
            Assert.Equal(y, c.character.ball.transform.position.y);
            Assert.Equal(z, c.character.transform.position.z);
            Assert.True(c.popups.pause.states.create);
            Assert.False(c.controllers.songs.audioSource.isPlaying);
            game.Type("resume");
            // Five frames after resume the ball has moved on, the music plays and the pause popup
            // is closed.
            game.Frames(5);
            Assert.True(c.character.transform.position.z > z);
            Assert.True(c.controllers.songs.audioSource.isPlaying);
            Assert.False(c.popups.pause.states.create);
        }

        [Fact]
        public void ANotificationHidesTheOneShownBefore()
        {
            Game game = new Game();
            Controller c = game.controller;
            // Two notifications back to back: the second hides the first.
            c.environment.OnBest();
            c.environment.OnEndLess();

            Assert.False(c.controllers.notifications.score.states.create);
            Assert.True(c.controllers.notifications.endless.states.create);
        }

        [Fact]
        public void ThePromotionScreenShowsAnApplicationOnce()
        {
            Game game = new Game();
            Controller c = game.controller;
            // Fresh sets this static flag; clearing it lets this lose route to PROMOTION.
            Telretor.Application.Screens.Promotion.shown = false;
            game.Start();
            game.Lose();

            Assert.Equal(Controller.State.PROMOTION, c.state);
            Assert.Contains(c.screens.promotion.text.GetComponent<UnityEngine.UI.Text>().text, new[] { "Tower Drop", "Orbit Hop", "Color Lanes" });
            Assert.False(c.screens.promotion.State());
        }

        [Fact]
        public void ATimeStreakCountsGameUpdatesAndShowsItsLength()
        {
            Game game = new Game();
            Controller c = game.controller;
            game.Start();
            // A time streak started and finished by hand around 10 frames of a run shows its
            // length as "11" and clears the counter to 0.
            c.counter.OnTimeStart();
            game.Frames(10);
            c.counter.OnTimeFinish();

            Assert.Equal(0, c.counter.values.time);
            Assert.Equal("11", c.counter.texts.time.GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(c.counter.texts.time.states.create);
        }

        [Fact]
        public void EachRunGetsFreshColoursAndFogAndSpeedStreaks()
        {
            Game game = new Game();
            Controller c = game.controller;
            // The menu colour is kept to prove the run picks a different one.
            Color menu = c.cameras.main.GetComponent<Camera>().backgroundColor;
            game.Start();
            game.Frames(1);

            Color background = c.cameras.main.GetComponent<Camera>().backgroundColor;
            Assert.NotEqual(menu, background);
            Assert.Equal(c.environment.GetBackgroundColor(), background);
            Assert.Equal(background, RenderSettings.fogColor);
            // With false, UpdateColor2 darkens the background until its brightest channel is 0.2.
            c.environment.UpdateColor2(false);
            Color dark = c.cameras.main.GetComponent<Camera>().backgroundColor;
            Assert.Equal(0.2f, Math.Max(dark.r, Math.Max(dark.g, dark.b)), 3);
            game.Play(60);
            // After 60 frames of play, UpdateParticles keeps between 2 and 10 speed streaks.
            c.environment.UpdateParticles();
            Assert.InRange(c.elements.characterDecoration2.GetElements().Count, 2, 10);
        }
    }

    /// <summary>
    /// Test-only extension that reaches a plate's shape node; the explicit cast throws
    /// InvalidCastException if the node is not an Entities.Plate.
    /// </summary>
    static class Plates
    {
        public static Telretor.Node Shape(this Telretor.Node plate)
        {
            return ((Telretor.Application.Entities.Plate) plate).shape;
        }
    }
}
