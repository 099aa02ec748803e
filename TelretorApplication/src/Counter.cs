/*
 * Keeps the player's score, currency, game count and a tick timer, and moves them between memory
 * and persistent storage as the controller changes state. Reset reloads the persisted values and
 * clears the per-run ones. Save writes them back and flushes storage, pushing the best score to
 * the leaderboard only after a new best this run. Score and currency changes refresh the on-screen
 * texts, and the timer counts game ticks until OnTimeFinish shows the total in a popup.
 */
using DG.Tweening;
using Telretor.Entities;
using Telretor.Platform.Tracker;
using System;
using UnityEngine;

namespace Telretor.Application
{
    public class Counter : Telretor.Application.Entities.Entity
    {
        /// <summary>
        /// Live values: score, time and loopCount are per run, while best, currency and games are
        /// persisted by Save.
        /// </summary>
        [HideInInspector] public Counter.Values values;
        [HideInInspector] public bool reset;
        [Header("Game references")] public Node currency;
        public Counter.Texts texts;

        public Counter() { }

        /// <summary>
        /// games is raised after Reset, so the stored count plus this start is kept in memory and
        /// reported; it reaches storage only on the next Save.
        /// </summary>
        protected override void OnStart() {
            Reset();
            values.games++;
            Events.Send(Telretor.Platform.TrackType.USER, "Session", "Session", values.games);
        }

        /// <summary>
        /// Save runs first unless the last state was GAME, because Reset reloads best, currency and
        /// games from storage and would drop unsaved changes.
        /// </summary>
        public virtual void OnMenu() { if (controller.previous != Controller.State.GAME) this.Save(); Reset(); reset = false; }
        /// <summary>
        /// A game always starts from PREPARE, so reset tells the runs apart: set on the way through
        /// REVIVE, the run keeps its score; cleared by MENU or FINISH, the values are reloaded.
        /// </summary>
        public virtual void OnGame() { if (!reset) Reset(); }
        public virtual void OnFinish() { Save(); reset = false; }
        public virtual void OnRevive() { Save(); reset = true; }
        public virtual void OnStore() { }
        public virtual void OnRent() { }
        public virtual void OnMore() { }
        public virtual void OnWheel() { }
        public virtual void OnCapture() { }
        public virtual void OnPromotion() { }
        public virtual void OnScore(int value = 1)
        {
            if (controller.state != Controller.State.GAME) return;
            // update marks a new best reached this run, so OnBest fires once: with best 10, the
            // score moving from 10 to 11 calls OnBest, and later points only raise best.
            values.score.current += value; if (!this.values.score.update && values.score.current > values.score.best) this.OnBest();
            values.score.best = Mathf.Max((values.score.current), this.values.score.best);
            this.UpdateData();

            controller.controllers.mission.OnScore(value);
        }
        /// <summary>
        /// Adds to the balance and pulses the currency node up to 1.1 and back in two 0.1 steps;
        /// the balance is persisted only by a later Save.
        /// </summary>
        public virtual void OnCurrency(int value = 1) { values.currency += value; currency.Sequence(currency.Scale(0.1d, 1.1d).SetEase(Ease.OutSine), currency.Scale(0.1d, 1d).SetEase(Ease.InSine)); UpdateData(); }
        /// <summary>
        /// Any running timer is finished and shown first; the new one starts at 1 so that
        /// UpdateGame, which only advances a positive time, begins counting.
        /// </summary>
        public virtual void OnTimeStart() { OnTimeFinish(); values.time = 1; controller.screens.game.OnTimeStart(); }
        public virtual void OnTimeFinish()
        {
            // time 0 means no timer is running, so calling this again does nothing.
            if (this.values.time > 0)
            {
                texts.time.Create();
                texts.time.StopTweens();
                texts.time.SetFade(1d);
                texts.time.SetScale(1d);
                texts.time.SetRotation(Telretor.Math.Random(-5d, 5d));
                texts.time.SetData(new int[] { values.time });
                texts.time.Spawn(
                    texts.time.Sequence(
                        texts.time.Scale(0.1d, 1.5d),
                        texts.time.Scale(0.15d, 0.8d),
                        texts.time.Fade(0.3d, 0d),
                        texts.time.Finish(() => { texts.time.Destroy(); })
                ));
                Events.Send(Telretor.Platform.TrackType.USER, "TimeSP", "TimeSP", values.time);
                // Clearing time stops UpdateGame from counting.
                values.time = 0;
                controller.screens.game.OnTimeFinish();
                // The environment colour changes only when Probably(50) comes out true.
                if (Telretor.Math.Probably(50)) controller.environment.UpdateColor();
            }
        }
        public virtual void OnLose() { OnTimeFinish(); texts.time.Destroy(); this.Save(); }
        /// <summary>
        /// The environment effect is skipped while best is 0: on a first-ever point best is still 0
        /// here, so update is set but nothing else happens.
        /// </summary>
        protected virtual void OnBest() { this.values.score.update = true; if (this.values.score.best > 0) controller.environment.OnBest(); }

        public virtual void Reset(){
            this.values.score.update = false;
            this.values.score.current = 0;
            this.values.loopCount = 0;
            this.values.score.best = Storage.GetInt("values.score.best");
            this.values.currency = Storage.GetInt("values.currency");
            this.values.games = Storage.GetInt("values.games");
            this.UpdateData();
        }
        public virtual void Save(){
            Storage.SetInt("values.score.best", values.score.best);
            Storage.SetInt("values.currency", values.currency);
            Storage.SetInt("values.games", values.games);
            // The leaderboard is pushed only when this run set a new best.
            if(values.score.update) Telretor.Platform.Services.UpdateLeaderboard(0, values.score.best);
            Storage.Save();
        }

        public virtual void UpdateMenu() { }
        public virtual void UpdatePrepare() { }
        /// <summary>
        /// time counts update calls, not seconds, and stands still while the game is paused.
        /// </summary>
        public virtual void UpdateGame() { if (!controller.IsPause()) if (values.time > 0) values.time++; }
        public virtual void UpdateFinish() { }
        public virtual void UpdateRevive() { }
        public virtual void UpdateStore() { }
        public virtual void UpdateRent() { }
        public virtual void UpdateMore() { }
        public virtual void UpdateWheel() { }
        public virtual void UpdateCapture() { }
        public virtual void UpdatePromotion() { }

        public virtual void UpdateData()
        {
            texts.currency.SetData(new int[] { values.currency });
            controller.screens.game.UpdateData();
        }

        public struct Score
        {
            public int current;
            public int best;
            public bool update;
        }
        [Serializable]
        public struct Texts
        {
            public Text currency;
            public Text time;
        }
        public struct Values
        {
            public Counter.Score score;
            public int time;
            public int games;
            public int currency;
            public int loopCount;
        }
    }
}
