/*
 * Checks the finer rules behind the jobs: store counts and locks, remote song lists, plate laying,
 * a failed download, mission and score counting, drag ranges, pickups, lose routing and the
 * opening track. Each test builds a Game over a fresh save folder, sometimes seeding PlayerPrefs
 * first. It calls controller methods directly when a rule is easier to reach that way than by
 * play. Ahead, the only local helper, picks a plate beyond the ball and strips its pickups so a
 * test can place its own.
 */
using System.IO;
using System.Linq;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using UnityEngine;
using Xunit;

namespace Telretor.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on.
    /// </summary>
    public class Rules
    {
        [Fact]
        public void StoreCountsFollowLocksCurrencyAndReachedMissions()
        {
            // Start-up reads 15 currency.
            Game game = new Game(() => PlayerPrefs.SetInt("values.currency", 15));
            ControllerStore store = game.controller.controllers.store;

            // With no mission reached, two balls are sold for currency; the flagged call counts 1
            // of them.
            Assert.Equal(2, store.GetCurrencyItemsCount(Item.Type.BALL));
            Assert.Equal(1, store.GetCurrencyItemsCount(Item.Type.BALL, true));
            Assert.Equal(2, store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, false));
            Assert.Equal(2, store.GetItemsCount(Item.Type.BALL, Item.Category.NONE, true));
            // 17 items across all types.
            Assert.Equal(17, store.GetItemsCount());
            // A random ball index comes from 1 or 2, while the flagged call gives 0.
            Assert.Contains(store.GetRandomIndex(Item.Type.BALL), new[] { 1, 2 });
            Assert.Equal(0, store.GetRandomIndex(Item.Type.BALL, true));
            // An index with no ball returns null instead of throwing.
            Assert.Null(store.GetItemByIndex(Item.Type.BALL, 9));

            // Reaching the next mission opens a third currency ball and brings currency songs to
            // 6.
            game.controller.controllers.mission.SkipMission();
            Assert.Equal(3, store.GetCurrencyItemsCount(Item.Type.BALL));
            Assert.Equal(6, store.GetCurrencyItemsCount(Item.Type.SONG));
        }

        [Fact]
        public void LockedItemsOpenOnlyByTheirRuleAndStaySavedAfterARestart()
        {
            // 5 currency is below ball 1's price of 10, so that select is refused.
            Game game = new Game(() => PlayerPrefs.SetInt("values.currency", 5));
            Controller c = game.controller;
            game.Type("select BALL 1");
            // Ball 4 opens by mission, not currency, and ball 3 by videos: one online select
            // counts one video.
            game.Type("select BALL 4");
            game.Type("select BALL 3");
            Assert.Equal(Item.State.LOCKED, c.controllers.store.GetItemByIndex(Item.Type.BALL, 1).state);
            Assert.Equal(Item.State.LOCKED, c.controllers.store.GetItemByIndex(Item.Type.BALL, 4).state);
            Assert.Equal(1, c.controllers.store.GetItemByIndex(Item.Type.BALL, 3).video);
            // The offline select counts no video.
            game.Type("offline");
            game.Type("select BALL 3");
            game.Type("online");
            Assert.Equal(1, c.controllers.store.GetItemByIndex(Item.Type.BALL, 3).video);

            // The video count is saved: still 1 after a restart, and a second video opens and
            // selects ball 3.
            game.Restart();
            c = game.controller;
            Assert.Equal(1, c.controllers.store.GetItemByIndex(Item.Type.BALL, 3).video);
            game.Type("select BALL 3");
            Assert.Equal(3, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
            // Reaching the next mission opens ball 4 without spending: currency stays 5.
            c.controllers.mission.SkipMission();
            game.Type("select BALL 4");
            Assert.Equal(4, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
            Assert.Equal(5, c.counter.values.currency);

            // The selection and ball 3's opened state both survive the restart.
            game.Restart();
            Assert.Equal(4, game.controller.controllers.store.GetCurrentIndex(Item.Type.BALL));
            Assert.Equal(Item.State.NORMAL, game.controller.controllers.store.GetItemByIndex(Item.Type.BALL, 3).state);
        }

        [Fact]
        public void ARemoteSongListIsUsedOnlyWhenLongerThanAHundredCharacters()
        {
            // REMOTE_CONFIG points start-up at this file; its songconfig value is a JSON string
            // holding the level list.
            string file = Path.Combine(Game.Folder, "remote.json");
            System.Environment.SetEnvironmentVariable("REMOTE_CONFIG", file);
            try
            {
                // This list is over 100 characters, so it replaces the built-in six: one level,
                // one song item, and a time step of 60 over its BMP of 90.
                File.WriteAllText(file, "{\"songconfig\": \"[{\\\"ID\\\": 2, \\\"Name\\\": \\\"Remote\\\", \\\"Path\\\": \\\"r.mp3\\\", \\\"BMP\\\": 90, \\\"Starttime\\\": 1, \\\"Duration\\\": 40, \\\"Value\\\": 0, \\\"UnlockType\\\": \\\"NONE\\\"}]\"}");
                Game game = new Game();
                Assert.Single(game.controller.controllers.songs.leves);
                Assert.Equal(1, game.controller.controllers.store.GetItemsCount(Item.Type.SONG));
                Assert.Equal(60f / 90, game.controller.controllers.songs.timeStep, 4);

                // "[]" is under 100 characters, so the built-in six levels come back.
                File.WriteAllText(file, "{\"songconfig\": \"[]\"}");
                game = new Game();
                Assert.Equal(6, game.controller.controllers.songs.leves.Count);
            }
            finally
            {
                // Cleared so later tests start up without the remote file.
                System.Environment.SetEnvironmentVariable("REMOTE_CONFIG", null);
            }
        }

        [Fact]
        public void TheSongLaysOnePlatePerBeatAndWrapsWithAnEndPlate()
        {
            Game game = new Game();
            ControllerSongs songs = game.controller.controllers.songs;
            // The default song: a 0.5 time step, which is 60 over 120 beats per minute, speed 16,
            // and 40 plates.
            Assert.Equal(0.5f, songs.timeStep);
            Assert.Equal(16f, songs.speed);
            Assert.Equal(40, songs.numberPlate);
            // Reset makes laying start from the beginning of the song.
            songs.Reset();

            // 41 calls: one more than numberPlate, to reach the wrap.
            PlatePosition[] positions = Enumerable.Range(0, 41).Select(i => songs.CreatePlatePosition()).ToArray();
            Assert.All(positions.Take(40), p => Assert.Equal(PlateType.TRACK, p.type));
            // Times rise by 0.5 per plate, so the 40th, index 39, is at 39 × 0.5 = 19.5.
            Assert.Equal(19.5f, positions[39].time);
            // The 41st position is an END_GAME plate, and its time is back at 0.
            Assert.Equal(PlateType.END_GAME, positions[40].type);
            Assert.Equal(0f, positions[40].time);
            Assert.Equal(8.5f, songs.distance);
        }

        [Fact]
        public void AFailedDownloadIsTrackedAndChangesNoSong()
        {
            Game game = new Game();
            Controller c = game.controller;
            AudioSource source = c.controllers.songs.audioSource;
            // No WWW_ROOT is set here, so downloading song index 5 fails.
            game.Type("select SONG 5");
            game.Frames(2);

            // The same audio source, the first clip and the 0.5 time step stay, and the process
            // popup is closed.
            Assert.Same(source, c.controllers.songs.audioSource);
            Assert.Equal("song.1", source.clip.name);
            Assert.False(c.popups.process.states.create);
            Assert.Equal(0.5f, c.controllers.songs.timeStep);
        }

        [Fact]
        public void MissionsCountTheirOwnKindOnlyInAGameAndRestartAtTheMenu()
        {
            // Saved mission index 1 makes the current mission one to collect 3 coins.
            Game game = new Game(() => PlayerPrefs.SetInt("missions.index", 1));
            Controller c = game.controller;
            ControllerMissions missions = c.controllers.mission;
            Assert.Equal("Collect 3 coins", missions.GetCurrentMissionDescription());
            // Coins collected at the menu don't count.
            missions.OnCurrency(3);
            game.Start();
            // Score is the wrong kind for this mission, and the 2 coins of this run are dropped
            // once the menu is entered.
            missions.OnScore(3);
            missions.OnCurrency(2);
            game.Type("state MENU");
            game.Start();
            // In the new run 2 coins leave it NORMAL; one more reaches 3 and completes it.
            missions.OnCurrency(2);
            Assert.Equal(Mission.State.NORMAL, missions.GetCurrentMission().state);
            missions.OnCurrency(1);
            Assert.Equal(Mission.State.COMPLETE, missions.GetCurrentMission().state);

            // Skipping moves on: index 3 reported, 2 saved, one mission complete and one skip
            // counted.
            missions.SkipMission();
            Assert.Equal(3, missions.GetCurrentMissionIndex());
            Assert.Equal(1, missions.GetCompleteMissions());
            Assert.Equal(2, Storage.GetInt("missions.index"));
            Assert.Equal(1, Storage.GetInt("missions.skipped"));
        }

        [Fact]
        public void EachJumpCountsForAJumpMission()
        {
            // Saved index 2 gives the jump mission, expected to complete from the ball's own jumps
            // within 600 frames.
            Game game = new Game(() => PlayerPrefs.SetInt("missions.index", 2));
            Controller c = game.controller;
            Assert.Equal("Jump 10 times", c.controllers.mission.GetCurrentMissionDescription());
            game.Start();
            game.Play(600, false, () => c.controllers.mission.GetCurrentMission().state == Mission.State.COMPLETE);

            Assert.Equal(Mission.State.COMPLETE, c.controllers.mission.GetCurrentMission().state);
        }

        [Fact]
        public void ScoreCountsOnlyInAGameAndAFirstBestIsNotAnnounced()
        {
            Game game = new Game();
            Controller c = game.controller;
            // At the menu OnScore adds nothing and OnTimeFinish shows no time text.
            c.counter.OnScore();
            c.counter.OnTimeFinish();
            Assert.Equal(0, c.counter.values.score.current);
            Assert.False(c.counter.texts.time.states.create);

            game.Start();
            // With no best saved, reaching 3 sets best to 3 without the best-score notification.
            game.Play(300, false, () => c.counter.values.score.current == 3);
            Assert.Equal(3, c.counter.values.score.best);
            Assert.False(c.controllers.notifications.score.states.create);
        }

        [Fact]
        public void ADragMovesTheBallInStepsWithinItsRangeAndTheCameraWithinItsOwn()
        {
            Game game = new Game();
            Controller c = game.controller;
            // Before Start, a press and drag leave the ball at x 0.
            game.Type("press 540");
            game.Type("move 840");
            game.Frames(5);
            Assert.Equal(0f, c.character.transform.position.x);

            game.Start();
            // From the press at 540, 840 is 300 pixels right, a target of x 3: the ball moves 0.6
            // per frame, so 0.6 after one frame and 3 after five.
            game.Type("move 840");
            game.Frames(1);
            Assert.Equal(0.6f, c.character.transform.position.x, 3);
            game.Frames(4);
            Assert.Equal(3f, c.character.transform.position.x, 3);
            // A far drag stops at x 5, while the camera follows only to x 1.
            game.Type("move 2000");
            game.Frames(5);
            Assert.Equal(5f, c.character.transform.position.x, 3);
            Assert.Equal(1f, c.cameras.parent.transform.position.x, 3);
            game.Type("release");
        }

        [Fact]
        public void APointGivesTwoAColourRecoloursThePlatesAndACoinCounts()
        {
            Game game = new Game();
            Controller c = game.controller;
            game.Start();
            game.Play(120);
            // Ahead gives a clean plate beyond the ball to carry a point and a coin placed on it.
            Node next = Ahead(c);
            Node point = c.elements.point.Create();
            point.SetParent(next);
            point.SetPosition(0, 0.15, 0);
            Node coin = c.elements.coin.Create();
            coin.SetParent(next);
            coin.SetPosition(0, 0.5, 0.5);
            // Play until that plate is the next landing, then read the counts just before it.
            game.Play(60, false, () => game.Next() == next);
            int score = c.counter.values.score.current, currency = c.counter.values.currency;
            // Play until the point is consumed, plus one frame for the counters: 2 more score and
            // 1 more coin.
            game.Play(60, false, () => !point.states.create);
            game.Frames(1);
            Assert.Equal(score + 2, c.counter.values.score.current);
            Assert.Equal(currency + 1, c.counter.values.currency);

            Node plate = Ahead(c);
            Node color = c.elements.color.Create();
            color.SetParent(plate);
            color.SetPosition(0, 0.15, 0);
            // A colour pickup on the next clean plate; 30 more frames let the recolour take place.
            game.Play(60, false, () => !color.states.create);
            game.Play(30);
            Color recoloured = c.generator.components.plate.plateColor;
            Assert.NotEqual(Color.white, recoloured);
            Color shape = Node_Color.GetColor(((Plate) plate).shape);
            // Only red and blue are compared, to 4 decimal places.
            Assert.Equal(recoloured.r, shape.r, 4);
            Assert.Equal(recoloured.b, shape.b, 4);
        }

        /// <summary>
        /// Picks the nearest plate more than 4 units ahead of the ball and destroys any coin, point
        /// or colour child on it, so only what a test adds is there.
        /// </summary>
        static Node Ahead(Controller c)
        {
            float z = c.character.transform.position.z + 4;
            Node plate = c.elements.plate.GetElements().Where(p => p.transform.position.z > z).OrderBy(p => p.transform.position.z).First();
            foreach (Transform child in plate.transform)
                if (new[] { "COIN", "POINT", "COLOR" }.Contains(child.gameObject.tag)) child.GetComponent<Node>().Destroy();
            return plate;
        }

        [Fact]
        public void TheLoseRoutingSkipsReviveOfflineAndCapturesEveryNthFinish()
        {
            Game game = new Game();
            Controller c = game.controller;
            game.Start();
            game.Play(60);
            c.counter.values.score.current = 250;
            // Offline, even the 250 score that earns a revive goes to FINISH, and the finish
            // counter is 1.
            game.Type("offline");
            game.Lose();
            Assert.Equal(Controller.State.FINISH, c.state);
            Assert.Equal(1, c.screens.finish.counterShareButtonElapsed);

            game.Type("online");
            game.Type("state MENU");
            game.Start();
            game.Play(60);
            // Setting the counter to 2 makes this finish the captured one: routing goes to
            // CAPTURE, and FINISH afterwards resets the counter to 0.
            c.screens.finish.counterShareButtonElapsed = 2;
            game.Lose();
            Assert.Equal(Controller.State.CAPTURE, c.state);
            game.Type("state FINISH");
            Assert.Equal(0, c.screens.finish.counterShareButtonElapsed);
        }

        [Fact]
        public void ReviveWithoutAVideoFinishes()
        {
            Game game = new Game();
            Controller c = game.controller;
            // REVIVE is entered directly; continue offline can't watch a video and finishes
            // instead.
            game.Type("state REVIVE");
            game.Type("offline");
            game.Type("continue");
            game.Type("online");
            Assert.Equal(Controller.State.FINISH, c.state);
        }

        [Fact]
        public void TheTrackStartsWithALoweredFirstPlateAndLaysAheadToTheDistance()
        {
            Game game = new Game();
            // Ten menu frames lay the opening track of plates 1 to 8.
            game.Frames(10);
            Plate[] plates = game.controller.elements.plate.GetElements().Cast<Plate>().OrderBy(p => p.index).ToArray();

            Assert.Equal(Enumerable.Range(1, 8), plates.Select(p => p.index));
            // The first plate's collider sits lower, at y -2.5 against 2 for the rest, and the
            // eighth plate is at z 56.
            Assert.Equal(-2.5f, plates[0].collider1.center.y);
            Assert.All(plates.Skip(1), p => Assert.Equal(2f, p.collider1.center.y));
            Assert.Equal(56f, plates[7].transform.position.z);
        }
    }
}
