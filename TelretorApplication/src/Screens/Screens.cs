using System;
using System.Text;
using Telretor.Application.Misc;
using Telretor.Application.Popups;
using Telretor.Entities;
using Telretor.Platform;
using UnityEngine;

namespace Telretor.Application.Screens
{
    /// <summary>
    /// A popup that stands alone: showing a screen hides the one shown before.
    /// </summary>
    public class Screen : Popup
    {
        protected static Screen current;

        public override void Show(Action action = null)
        {
            if (current != null && current != this && current.states.create) current.Hide();
            current = this;
            base.Show(action);
        }
    }

    public class Game : Screen
    {
        [Header("Game references")]
        public Text score;
        public Text best;

        public virtual void UpdateData()
        {
            score.SetData(new int[] { controller.counter.values.score.current });
            best.SetData(new int[] { controller.counter.values.score.best });
        }

        public virtual void OnTimeStart() { }
        public virtual void OnTimeFinish() { }

        /// <summary>
        /// The song stops with the game; Environment.OnResume starts it again.
        /// </summary>
        public virtual void OnPause(bool animation)
        {
            controller.controllers.songs.OnPause();
        }

        public virtual void OnResume() { }
        public virtual void OnLose() { }
    }

    public class Store : Screen
    {
        [Header("Store references")]
        public Text text;

        /// <summary>
        /// One line per item: type, index, state, price and what unlocks it.
        /// </summary>
        public virtual void OnContent()
        {
            StringBuilder content = new StringBuilder();
            foreach (var t in controller.controllers.store.GetTypes()) foreach (var c in t) foreach (var i in c)
                        content.AppendLine(i.type + " " + i.index + " " + i.state + " " + i.category + " " + i.price + (i.category == Item.Category.VIDEO ? " videos " + i.video : string.Empty));
            text.SetText(content.ToString());
        }

        /// <summary>
        /// A locked item is unlocked by its category's rule (currency, videos, a reached mission);
        /// an owned item becomes the selected one of its type. A selected song is loaded.
        /// </summary>
        public virtual void Select(Item item)
        {
            if (item.state == Item.State.LOCKED)
            {
                switch (item.category)
                {
                    case Item.Category.CURRENCY:
                        if (controller.counter.values.currency < item.price) return;
                        controller.counter.OnCurrency(-item.price);
                        controller.counter.Save();
                        break;
                    case Item.Category.VIDEO:
                        Ad.Show(Ad.Type.INCENTIVIZED, (s) =>
                        {
                            if (s) item.video--;
                            if (item.video > 0)
                            {
                                item.Save();
                                Storage.Save();
                                OnContent();
                                return;
                            }
                            item.state = Item.State.NORMAL;
                            Select(item);
                        });
                        return;
                    case Item.Category.MISSION:
                        if (item.missions > controller.controllers.mission.GetCurrentMissionIndex() - 1) return;
                        break;
                    default: return;
                }
                item.state = Item.State.NORMAL;
            }

            foreach (var t in controller.controllers.store.GetTypes()) foreach (var c in t) foreach (var i in c)
                        if (i.type == item.type && i.state == Item.State.SELECTED)
                        {
                            i.state = Item.State.NORMAL;
                            i.Save();
                        }
            item.state = Item.State.SELECTED;
            item.Save();
            Storage.Save();

            if (item.type == Item.Type.SONG) controller.controllers.songs.DownloadSong();

            OnContent();
        }
    }

    public class Finish : Screen
    {
        [Header("Finish settings")]
        public int counterShareButton;
        [HideInInspector] public int counterShareButtonElapsed;

        /// <summary>
        /// Counts the finishes shown, starting again from 0 once the count reaches the setting.
        /// </summary>
        public override void Show(Action action = null)
        {
            counterShareButtonElapsed++;
            if (counterShareButtonElapsed >= counterShareButton) counterShareButtonElapsed = 0;
            base.Show(action);
        }
    }

    public class Revive : Screen
    {
        /// <summary>
        /// A watched rewarded video goes on to prepare a new run; otherwise the run finishes.
        /// </summary>
        public virtual void Continue()
        {
            Ad.Show(Ad.Type.INCENTIVIZED, (s) => controller.ChangeState(s ? Controller.State.PREPARE : Controller.State.FINISH));
        }
    }

    public class Promotion : Screen
    {
        public static bool shown;

        [Header("Promotion references")]
        public Text text;

        /// <summary>
        /// True until the promotion has been shown once in this run of the program.
        /// </summary>
        public virtual bool State()
        {
            return !shown;
        }

        public override void Show(Action action = null)
        {
            shown = true;
            base.Show(action);
            text.SetText(controller.controllers.applications.GetApplication().name);
        }
    }
}
