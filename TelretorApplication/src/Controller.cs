/*
 * Runs the game as a state machine on one scene object. ChangeState records the old and new state
 * and calls the matching Environment On method once. Update then calls the matching Environment
 * Update method every frame until the next change. The nested serializable structs group the
 * Inspector references that other parts reach through this controller, such as controllers.songs
 * or counter. Pause and Resume only set a flag and pass the call on to the Environment.
 */
using Telretor.Application.Entities;
using Telretor.Platform;
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// The main script: holds the references to every part, the current state and the one before
    /// it, and hands each state change and frame to the Environment.
    /// </summary>
    public class Controller : Node
    {
        /// <summary>
        /// NONE is the enum's default value, so state and previous hold NONE until OnStart moves to
        /// MENU.
        /// </summary>
        public enum State { NONE, MENU, PREPARE, GAME, FINISH, REVIVE, STORE, SONG, RENT, MORE, WHEEL, CAPTURE, PROMOTION, LOSE }

        [HideInInspector] public State state;
        [HideInInspector] public State previous;

        [Header("Controller references")]
        public Controller.Screens screens;
        public Controller.Popups popups;
        public Controller.Cameras cameras;
        public Controller.Controllers controllers;

        public Character character;
        public Environment environment;
        public Generator generator;
        public Elements elements;
        public Control control;
        public Counter counter;

        protected bool paused;

        protected override void OnStart()
        {
            base.OnStart();

            Ad.Connect();

            // The first change leaves previous at NONE, because state still holds its default at
            // this point.
            ChangeState(State.MENU);
            controllers.songs.DownloadSong();
        }

        /// <summary>
        /// With a delay the change happens that many seconds later, through a tween on this node.
        /// </summary>
        public virtual void ChangeState(State state, float delay = 0)
        {
            // Example: ChangeState(FINISH, 1.5) during GAME leaves state at GAME for 1.5 seconds,
            // then calls itself with no delay, so previous and state change only when it fires. A
            // zero or negative delay changes at once.
            if (delay > 0)
            {
                // The sequence targets this node, so StopTweens or Destroy on the controller drops
                // a change that is still waiting.
                Sequence(Tweener_Delay.Delay(this, delay), Tweener_Misc.Finish(this, () => ChangeState(state)));
                return;
            }

            // Changing to the state already held still sets previous to that same state and runs
            // its handler again.
            previous = this.state;
            this.state = state;

            switch (state)
            {
                case State.MENU: environment.OnMenu(); break;
                case State.PREPARE: environment.OnPrepare(); break;
                case State.GAME: environment.OnGame(); break;
                case State.FINISH: environment.OnFinish(); break;
                case State.REVIVE: environment.OnRevive(); break;
                case State.STORE: environment.OnStore(); break;
                case State.SONG: environment.OnSong(); break;
                case State.RENT: environment.OnRent(); break;
                case State.MORE: environment.OnMore(); break;
                case State.WHEEL: environment.OnWheel(); break;
                case State.CAPTURE: environment.OnCapture(); break;
                case State.PROMOTION: environment.OnPromotion(); break;
                case State.LOSE: environment.OnLose(); break;
                // NONE has no handler, so only the two fields change.
                default: break;
            }
        }

        protected override void Update()
        {
            base.Update();

            // Runs every frame whatever the paused flag says, because the flag is not read here.
            // LOSE has no case, so in that state no Environment update method is called.
            switch (state)
            {
                case State.MENU: environment.UpdateMenu(); break;
                case State.PREPARE: environment.UpdatePrepare(); break;
                case State.GAME: environment.UpdateGame(); break;
                case State.FINISH: environment.UpdateFinish(); break;
                case State.REVIVE: environment.UpdateRevive(); break;
                case State.STORE: environment.UpdateStore(); break;
                case State.SONG: environment.UpdateSong(); break;
                case State.RENT: environment.UpdateRent(); break;
                case State.MORE: environment.UpdateMore(); break;
                case State.WHEEL: environment.UpdateWheel(); break;
                case State.CAPTURE: environment.UpdateCapture(); break;
                case State.PROMOTION: environment.UpdatePromotion(); break;
                default: break;
            }
        }

        public virtual void Pause()
        {
            paused = true;
            environment.OnPause();
        }

        public virtual void Resume()
        {
            paused = false;
            environment.OnResume();
        }

        public virtual bool IsPause()
        {
            return paused;
        }

        /// <summary>
        /// A fresh track: no elements left, the generator back at the start and the song timing
        /// restarted.
        /// </summary>
        public virtual void Reset()
        {
            elements.Clear();
            generator.Reset();
            controllers.songs.Reset();
        }

        public virtual Vector3 GetMousePosition()
        {
            // Pixel coordinates measured from the bottom-left of the screen; virtual, so a
            // subclass can supply the position from another source.
            return Input.mousePosition;
        }

        public virtual int GetWidth()
        {
            // Screen width in pixels at the moment of the call.
            return Screen.width;
        }

        /// <summary>
        /// These nested structs are serializable so that Unity shows their fields as grouped
        /// entries in the Inspector.
        /// </summary>
        [System.Serializable]
        public struct Screens
        {
            public Telretor.Application.Screens.Screen menu;
            public Telretor.Application.Screens.Screen prepare;
            public Telretor.Application.Screens.Game game;
            public Telretor.Application.Screens.Finish finish;
            public Telretor.Application.Screens.Revive revive;
            public Telretor.Application.Screens.Store store;
            public Telretor.Application.Screens.Screen song;
            public Telretor.Application.Screens.Screen more;
            public Telretor.Application.Screens.Screen wheel;
            public Telretor.Application.Screens.Screen capture;
            public Telretor.Application.Screens.Promotion promotion;
        }

        [System.Serializable]
        public struct Popups
        {
            public Telretor.Application.Popups.Process process;
            public Telretor.Application.Popups.Popup pause;
            /// <summary>
            /// A nested group, reached as popups.currency.mission.
            /// </summary>
            public Controller.CurrencyPopups currency;
        }

        [System.Serializable]
        public struct CurrencyPopups
        {
            public Telretor.Application.Popups.Popup mission;
        }

        [System.Serializable]
        public struct Cameras
        {
            /// <summary>
            /// Cameras are held as Nodes, so Node's setters apply to them; SetColor, for instance,
            /// changes a camera's background colour.
            /// </summary>
            public Node main;
            public Node ui;
            public Node parent;
        }

        [System.Serializable]
        public struct Controllers
        {
            public ControllerSongs songs;
            public ControllerMissions mission;
            public ControllerStore store;
            public ControllerNotifications notifications;
            public ControllerApplications applications;
        }
    }
}
