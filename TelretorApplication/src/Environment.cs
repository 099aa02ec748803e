/*
 * Drives the game's screen states: each On* method handles entry into one controller state,
 * usually showing that state's screen and passing the same event on to the character, mission
 * controller, generator, control and counter. The state being left (controller.previous) decides
 * whether the scene or the character is reset and whether an ad step runs first. OnLose waits
 * briefly, then picks the next state from the score, the promotion screen, the mission and the
 * share counter. Colours come from two HSV schemes that UpdateColor rerolls, and Update copies the
 * camera colour into the fog each frame. UpdateIndexes turns the store selections into the ball,
 * plate and song indexes in use.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.Rendering;

using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Platform;

namespace Telretor.Application
{
    /// <summary>
    /// Reaches every other subsystem through the controller member it inherits, since this class
    /// declares no controller of its own.
    /// </summary>
    public class Environment : Entity
    {
        /// <summary>
        /// Node references assigned in the Inspector; the background node is faded by OnPrepare and
        /// OnGame through controller.environment.
        /// </summary>
        [Header("Environment references")]
        public Node background;
        public Node foreground;
        public Node control;

        /// <summary>
        /// Root of the scene. OnMenu and OnGame (when leaving PREPARE) put it back at the origin,
        /// and Components.State measures the character's z relative to it, so moving it changes how
        /// far ahead plates are generated.
        /// </summary>
        public Node parent;

        [Header("Environment audio references")]
        public Environment.Audio audio;

        /// <summary>
        /// HSV triples rerolled by UpdateColor or UpdateColor2: the background scheme colours the
        /// main camera, which Update also copies into the fog, and the elements scheme colours the
        /// control node.
        /// </summary>
        [Header("Environment settings")]
        public Environment.Scheme schemeBackground;
        public Environment.Scheme schemeElements;

        /// <summary>
        /// Filled by UpdateIndexes. The Index struct is not marked serializable, so Unity does not
        /// save or show this field and it starts zeroed.
        /// </summary>
        public Environment.Index index;

        /// <summary>
        /// Returns to the menu. Parent and camera rig go back to the origin with the main camera at
        /// (0, 6, -10). The scene is only reset when controller.previous is NONE, GAME or PROMOTION, so
        /// arriving from other screens keeps the current track and colours.
        /// </summary>
        public virtual void OnMenu()
        {
            // Runs on every menu entry, so a random ball or plate choice (selection 2001) is
            // rolled again each time.
            UpdateIndexes();

            Node_Position.SetPosition(parent, 0, 0, 0);

            Node_Position.SetPosition(controller.cameras.parent, 0, 0, 0);

            // Stops running tweens before the camera is snapped, so an animation in progress
            // cannot overwrite the new position.
            controller.cameras.main.StopTweens();

            Node_Position.SetPosition(controller.cameras.main, 0, 6, -10);

            switch (controller.previous)
            {
                case Controller.State.NONE:
                case Controller.State.GAME:
                case Controller.State.PROMOTION: Reset(); break;
                default: break;
            }

            controller.character.OnMenu();

            controller.controllers.songs.OnMenu();
            controller.controllers.mission.OnMenu();

            controller.generator.OnMenu();

            controller.control.OnMenu();

            controller.counter.OnMenu();

            // The menu screen is shown only from the promotion process popup's callback, and
            // Ad.OnMenu runs only once the menu has finished showing. The callback's string
            // argument is ignored.
            controller.popups.process.Show(Popups.Process.Type.PROMOTION, (s) =>
            {
                controller.screens.menu.Show(() =>
                {
                    Ad.OnMenu();
                });
            }, string.Empty);

            // Restores a field of view of 80, the same value OnGame sets when the previous state
            // is PREPARE.
            Node_Camera.SetField(controller.cameras.main, 80);
        }

        /// <summary>
        /// Shows the prepare screen and prepares the character. A full character reset happens only
        /// when coming from FINISH or REVIVE; from any other state the character is not reset here.
        /// </summary>
        public virtual void OnPrepare()
        {
            UpdateIndexes();

            controller.screens.prepare.Show(() =>
            {
                
            });

            controller.character.OnPrepare();

            switch (controller.previous)
            {
                case Controller.State.FINISH:
                case Controller.State.REVIVE: controller.character.Reset(); break;
                default: break;
            }

            // Fades the background with a target argument of 0.5. OnGame later fades it with 0.
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5f, 0.5f));
        }

        public virtual void OnGame()
        {
            // While the controller reports a pause, the whole entry is skipped and nothing is
            // shown or forwarded.
            if(!controller.IsPause())
            {
                controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5f, 0));

                // Only when the previous state is PREPARE does the run start fresh. The scene is
                // reset, with colours snapped by Reset, the indexes are read again, and the field
                // of view, parent and camera go back to the menu values. Coming from any other
                // state, these steps are skipped and the track, colours and positions stay as they
                // are.
                switch (controller.previous)
                {
                    case Controller.State.PREPARE:

                        Reset();

                        UpdateIndexes();

                        controller.character.OnPrepare();

                        if (controller.previous == Controller.State.FINISH) controller.character.Reset();

                        Debug.Log("state " + controller.previous);

                        Node_Camera.SetField(controller.cameras.main, 80);

                        Node_Position.SetPosition(parent, 0, 0, 0);

                        Node_Position.SetPosition(controller.cameras.main, 0 ,6 ,-10);

                        break;

                    default: break;
                }

                // Ad.OnGame runs only after the game screen has finished showing. The parts are
                // notified straight away without waiting for it.
                controller.screens.game.Show(() =>
                {
                    Ad.OnGame();
                });

                controller.controllers.mission.OnGame();

                controller.character.OnGame();

                controller.generator.OnGame();

                controller.control.OnGame();

                controller.counter.OnGame();
            }
        }

        /// <summary>
        /// Every part is told to finish before the finish screen is asked for.
        /// </summary>
        public virtual void OnFinish()
        {
            controller.character.OnFinish();

            controller.controllers.mission.OnFinish();

            controller.generator.OnFinish();

            controller.control.OnFinish();

            controller.counter.OnFinish();

            // Coming from LOSE, GAME, REVIVE or CAPTURE, the finish screen waits for Ad.OnFinish's
            // first callback. Its second callback shows the process popup when passed true and
            // hides it when passed false. From any other state, the finish screen shows at once.
            switch (controller.previous)
            {
                case Controller.State.LOSE:
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                case Controller.State.CAPTURE:

                    Ad.OnFinish((st) =>
                    {
                        controller.screens.finish.Show();
                    }, (st) =>
                    {
                        if (st) controller.popups.process.Show();
                        else controller.popups.process.Hide();
                    });

                    break;

                default: controller.screens.finish.Show(); break;
            }
        }

        /// <summary>
        /// Shows the revive screen and passes the event on. Unlike OnGame from PREPARE, nothing is
        /// reset or moved here.
        /// </summary>
        public virtual void OnRevive()
        {
            controller.screens.revive.Show(() =>
            {

            });

            controller.character.OnRevive();

            controller.controllers.mission.OnRevive();

            controller.generator.OnRevive();

            controller.control.OnRevive();

            controller.counter.OnRevive();
        }

        /// <summary>
        /// OnStore, OnMore, OnWheel and OnCapture all follow the same pattern: show the state's
        /// screen with an empty callback, then notify the character, mission controller, generator,
        /// control and counter.
        /// </summary>
        public virtual void OnStore()
        {
            controller.screens.store.Show(() =>
            {

            });

            controller.character.OnStore();

            controller.controllers.mission.OnStore();

            controller.generator.OnStore();

            controller.control.OnStore();

            controller.counter.OnStore();
        }

        /// <summary>
        /// Only shows the song screen; no part receives an event, and UpdateSong is likewise empty.
        /// </summary>
        public virtual void OnSong()
        {
            controller.screens.song.Show(() =>
            {

            });
        }

        /// <summary>
        /// Unlike the other entries, no screen is shown; only the parts are notified.
        /// </summary>
        public virtual void OnRent()
        {
            controller.character.OnRent();

            controller.controllers.mission.OnRent();

            controller.generator.OnRent();

            controller.control.OnRent();

            controller.counter.OnRent();
        }

        public virtual void OnMore()
        {
            controller.screens.more.Show(() =>
            {

            });

            controller.character.OnMore();

            controller.controllers.mission.OnMore();

            controller.generator.OnMore();

            controller.control.OnMore();

            controller.counter.OnMore();
        }

        public virtual void OnWheel()
        {
            controller.screens.wheel.Show(() =>
            {

            });

            controller.character.OnWheel();

            controller.controllers.mission.OnWheel();

            controller.generator.OnWheel();

            controller.control.OnWheel();

            controller.counter.OnWheel();
        }

        public virtual void OnCapture()
        {
            controller.screens.capture.Show(() =>
            {

            });

            controller.character.OnCapture();

            controller.controllers.mission.OnCapture();

            controller.generator.OnCapture();

            controller.control.OnCapture();

            controller.counter.OnCapture();
        }

        /// <summary>
        /// The parts receive OnPromotion only after the process popup's callback has run and the
        /// promotion screen has finished showing, so nothing changes until both complete.
        /// </summary>
        public virtual void OnPromotion()
        {
            controller.popups.process.Show(Popups.Process.Type.PROMOTION, (s) =>
            {
                controller.screens.promotion.Show(() =>
                {
                    controller.character.OnPromotion();

                    controller.controllers.mission.OnPromotion();

                    controller.generator.OnPromotion();

                    controller.control.OnPromotion();

                    controller.counter.OnPromotion();
                });

            }, string.Empty);
        }

        /// <summary>
        /// The camera, character and elements are frozen first, then control.UpdateGame is called
        /// once. The game screen's pause and the pause popup happen only when the current state is
        /// GAME; in any other state the objects are frozen without showing a popup.
        /// </summary>
        public virtual void OnPause()
        {
            Node_Pause.Pause(controller.cameras.main);
            Node_Pause.Pause(controller.character);

            controller.elements.Pause();

            controller.control.UpdateGame();

            switch (controller.state)
            {
                case Controller.State.GAME:

                    controller.screens.game.OnPause(false);

                    controller.character.OnPause();

                    controller.popups.pause.Show();

                    break;

                default: break;
            }
        }

        /// <summary>
        /// Reverses OnPause and also resumes the songs controller. The game screen is resumed in
        /// both GAME and PREPARE, while OnPause updates it only in GAME.
        /// </summary>
        public virtual void OnResume()
        {
            Node_Pause.Resume(controller.cameras.main);
            Node_Pause.Resume(controller.character);

            controller.elements.Resume();

            controller.controllers.songs.Resume();

            switch (controller.state)
            {
                case Controller.State.GAME:
                case Controller.State.PREPARE:

                    controller.screens.game.OnResume();

                    break;

                default: break;
            }
        }

        /// <summary>
        /// Notifies the parts of the loss, then waits 0.1 through a delay tween on this entity
        /// before hiding the game screen. The next state is chosen only inside the hide callback.
        /// </summary>
        public virtual void OnLose()
        {
            controller.character.OnLose();
            
            controller.controllers.songs.OnLose();

            controller.counter.OnLose();

            controller.control.OnLose();

            controller.screens.game.OnLose();

            this.Sequence(Tweener_Delay.Delay(this, 0.1f), Tweener_Misc.Finish(this, () =>
            {
                controller.screens.game.Hide(() =>
                {
                    // The DATA, WIFI and any other status share one branch that may offer a
                    // revive. With NONE the revive check is skipped and the decision starts at
                    // promotion.
                    switch (Internet.Status())
                    {
                        case Internet.Type.DATA:
                        case Internet.Type.WIFI:
                        default:
                        {
                            // A revive requires counter.reset to be false and a current score of
                            // at least 200. For example, a score of 200 goes to REVIVE, while 199
                            // falls through to the promotion check.
                            if (controller.counter.reset == false && controller.counter.values.score.current >= 200)
                            {
                                controller.ChangeState(Controller.State.REVIVE);

                            }
                            else
                            {
                                // A promotion is chosen whenever the promotion screen's State() is
                                // true. Otherwise the state of the current mission decides.
                                if (controller.screens.promotion.State())
                                {
                                    controller.ChangeState(Controller.State.PROMOTION);
                                }
                                else
                                {
                                    switch (controller.controllers.mission.GetCurrentMission().state)
                                    {
                                        case Mission.State.NORMAL:
                                            {
                                                // CAPTURE is chosen once the elapsed share counter
                                                // reaches one less than its limit. For example, with
                                                // counterShareButton 5, an elapsed count of 4 or
                                                // more gives CAPTURE and 3 gives FINISH.
                                                if (controller.screens.finish.counterShareButtonElapsed >= controller.screens.finish.counterShareButton - 1)
                                                {
                                                    controller.ChangeState(Controller.State.CAPTURE);
                                                }
                                                else
                                                {
                                                    controller.ChangeState(Controller.State.FINISH);
                                                }

                                                break;
                                            }
                                        // A completed mission only shows the currency mission
                                        // popup and changes no state here. A mission in any state
                                        // other than NORMAL or COMPLETE causes no change at all.
                                        case Mission.State.COMPLETE:
                                            {
                                                controller.popups.currency.mission.Show();

                                                break;
                                            }
                                    }
                                }
                            }

                            break;
                        }
                        case Internet.Type.NONE:
                        {
                            if (controller.screens.promotion.State())
                            {
                                controller.ChangeState(Controller.State.PROMOTION);
                            }
                            else
                            {
                                switch (controller.controllers.mission.GetCurrentMission().state)
                                {
                                    case Mission.State.NORMAL:
                                        {
                                            if (controller.screens.finish.counterShareButtonElapsed >= controller.screens.finish.counterShareButton - 1)
                                            {
                                                controller.ChangeState(Controller.State.CAPTURE);
                                            }
                                            else
                                            {
                                                controller.ChangeState(Controller.State.FINISH);
                                            }

                                            break;
                                        }
                                    case Mission.State.COMPLETE:
                                        {
                                            controller.popups.currency.mission.Show();

                                            break;
                                        }
                                }
                            }

                            break;
                        }
                    }
                });
            })); 
        }

        /// <summary>
        /// OnBest, OnMissionComplete and OnEndLess only raise a notification of the matching type.
        /// </summary>
        public virtual void OnBest()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.SCORE);
        }

        public virtual void OnMissionComplete()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.MISSION);
        }

        public virtual void OnEndLess()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.ENDLESS);
        }

        /// <summary>
        /// Resets the whole controller, then rolls new colours and applies them at once without a
        /// tween.
        /// </summary>
        public virtual void Reset()
        {
            controller.Reset();

            UpdateColor(false);
        }

        /// <summary>
        /// Converts the background scheme with Color.HSVToRGB, which takes hue, saturation and
        /// value in 0..1. UpdateColor sets them in that range.
        /// </summary>
        public virtual Color GetBackgroundColor()
        {
            float h = schemeBackground.hue;
            float s = schemeBackground.saturation;
            float v = schemeBackground.value;

            return Color.HSVToRGB(h, s, v);
        }

        public virtual Color GetColor()
        {
            float h = schemeElements.hue;
            float s = schemeElements.saturation;
            float v = schemeElements.value;

            return Color.HSVToRGB(h, s, v);
        }

        /// <summary>
        /// Keeps the elements scheme's saturation and value but uses the hue passed in. For
        /// example, h 0 with UpdateColor's values of 0.5 and 0.7 gives RGB (0.7, 0.35, 0.35).
        /// </summary>
        public virtual Color GetColor(float h)
        {
            float s = schemeElements.saturation;
            float v = schemeElements.value;

            return Color.HSVToRGB(h, s, v);
        }

        /// <summary>
        /// The store's current selections are copied as they are; song always equals selectSong. A
        /// ball or plate selection of 2001 resolves to GetRandomIndex(type, true), so the ball or
        /// plate in use can differ from the selection and can change on each call.
        /// </summary>
        public virtual void UpdateIndexes()
        {
            index.selectBall = controller.controllers.store.GetCurrentIndex(Item.Type.BALL);
            index.selectPlate = controller.controllers.store.GetCurrentIndex(Item.Type.PLATE);
            index.selectSong = controller.controllers.store.GetCurrentIndex(Item.Type.SONG);

            index.song = index.selectSong;

            switch (index.selectBall)
            {
                case 2001:
                {
                    index.ball = controller.controllers.store.GetRandomIndex(Item.Type.BALL, true);
                    break;
                }
                default:
                {
                    index.ball = index.selectBall;
                    break;
                }
            }

            switch (index.selectPlate)
            {
                case 2001:
                {
                    index.plate = controller.controllers.store.GetRandomIndex(Item.Type.PLATE, true);
                    break;
                }
                default:
                {
                    index.plate = index.selectPlate;
                    break;
                }
            }
        }

        /// <summary>
        /// Rolls random hues for both schemes and sets fixed saturation and value: 0.1/0.4 for the
        /// background and 0.5/0.7 for the elements. For example, hue 0 gives a background of (0.4,
        /// 0.36, 0.36). With animation, the camera and control colours tween to the new values with
        /// a duration argument of 5. Without it, running tweens are stopped first so none can
        /// overwrite the instant SetColor. The control's last colour argument is always 0.
        /// </summary>
        public virtual void UpdateColor(bool animation = true)
        {
            schemeBackground.hue = Math.Random(0.0, 1.0);
            schemeElements.hue = Math.Random(0.0, 1.0);

            schemeBackground.saturation = 0.1f;
            schemeBackground.value = 0.4f;

            schemeElements.saturation = 0.5f;
            schemeElements.value = 0.7f;

            if (animation)
            {
                controller.cameras.main.Sequence(Tweener_Color.Color(controller.cameras.main, 5, GetBackgroundColor()));
                controller.control.Sequence(Tweener_Color.Color(controller.control, 5, GetColor().r, GetColor().g, GetColor().b, 0));
            }
            else
            {
                controller.cameras.main.StopTweens();
                controller.control.StopTweens();

                Node_Color.SetColor(controller.cameras.main, GetBackgroundColor());
                Node_Color.SetColor(controller.control, GetColor().r, GetColor().g, GetColor().b, 0);
            }
        }

        /// <summary>
        /// Same steps as UpdateColor, but with a darker background (saturation 0.25, value 0.2) and
        /// less saturated elements (0.4, 0.7).
        /// </summary>
        public virtual void UpdateColor2(bool animation = true)
        {
            schemeBackground.hue = Math.Random(0.0, 1.0);
            schemeElements.hue = Math.Random(0.0, 1.0);

            schemeBackground.saturation = 0.25f;
            schemeBackground.value = 0.2f;

            schemeElements.saturation = 0.4f;
            schemeElements.value = 0.7f;

            if (animation)
            {
                controller.cameras.main.Sequence(Tweener_Color.Color(controller.cameras.main, 5, GetBackgroundColor()));
                controller.control.Sequence(Tweener_Color.Color(controller.control, 5, GetColor().r, GetColor().g, GetColor().b, 0));
            }
            else
            {
                controller.cameras.main.StopTweens();
                controller.control.StopTweens();

                Node_Color.SetColor(controller.cameras.main, GetBackgroundColor());
                Node_Color.SetColor(controller.control, GetColor().r, GetColor().g, GetColor().b, 0);
            }
        }

        public virtual void UpdateParticles()
        {
            if (!controller.IsPause())
            {
                // val grows with the character's z velocity offset by +5 and with loopCount + 5.
                // For example, velocity 20 and loopCount 0 give |25| * 5 = 125; the loop then runs
                // while i < 2.5, so three particles spawn. A val of 50 or less spawns none.
                var val = Mathf.Abs(Node_Physics.GetVelocityZ(controller.character) + 5f) * (controller.counter.values.loopCount + 5);

                if(val > 50)
                {
                    for(int i = 0; i < val / 50; i ++)
                    {
                        var particle = controller.elements.characterDecoration2.Create();

                        float angle = Math.Random(0.0, 360.0);
                        float velocity = 50;
                        float v = 1;

                        // dx and dy form a unit vector from the random angle, and dz of -1 sends
                        // each particle back along z as it moves.
                        double dx = System.Math.Cos(angle) * v;
                        double dy = System.Math.Sin(angle) * v;
                        double dz = -1;
                        
                        // The particle is parented to the camera and placed at z 50, so it starts
                        // ahead of the view and follows the camera.
                        Node_Misc.SetParent(particle, controller.cameras.main);

                        Node_Color.SetColor(particle, 1, 1, 1, 1);

                        particle.StopTweens();

                        Node_Scale.SetScale(particle, 2, Math.Random(20f, 40f), 2);
                        Node_Color.SetFade(particle, 0);
                        Node_Position.SetPosition(particle, 0, 0, 50);
                        // The particle is stretched along y (scale 20 to 40). Atan2 gives the
                        // angle of (dx, dy), and adding 90 degrees turns the stretched axis to
                        // point along that direction of travel.
                        Node_Rotation.SetRotation(particle, 0, 0, Math.Rad2Deg(System.Math.Atan2(dy, dx)) + 90);

                        // The fade starts after a 0.2 delay. The move covers 50 times the
                        // direction over 1 and ends with Destroy(true), so the particle is removed
                        // once its move finishes.
                        particle.Sequence(Tweener_Delay.Delay(particle, 0.2f), Tweener_Color.Fade(particle, 0.4f, 0.8f));
                        particle.Sequence(Tweener_Move.MoveBy(particle, 1, velocity * dx, velocity * dy, velocity * dz), Tweener_Misc.Finish(particle, () => particle.Destroy(true)));
                    }
                }
            }
        }

        /// <summary>
        /// Each Update* method passes its state's tick to the character, generator, control and
        /// counter, in that order. The mission controller is never ticked here.
        /// </summary>
        public virtual void UpdateMenu()
        {
            controller.character.UpdateMenu();

            controller.generator.UpdateMenu();

            controller.control.UpdateMenu();

            controller.counter.UpdateMenu();
        }

        public virtual void UpdatePrepare()
        {
            controller.character.UpdatePrepare();

            controller.generator.UpdatePrepare();

            controller.control.UpdatePrepare();

            controller.counter.UpdatePrepare();
        }

        public virtual void UpdateGame()
        {
            controller.character.UpdateGame();

            controller.generator.UpdateGame();

            controller.control.UpdateGame();

            controller.counter.UpdateGame();
        }

        public virtual void UpdateFinish()
        {
            controller.character.UpdateFinish();

            controller.generator.UpdateFinish();

            controller.control.UpdateFinish();

            controller.counter.UpdateFinish();
        }

        public virtual void UpdateRevive()
        {
            controller.character.UpdateRevive();

            controller.generator.UpdateRevive();

            controller.control.UpdateRevive();

            controller.counter.UpdateRevive();
        }

        public virtual void UpdateSong()
        {
        }

        public virtual void UpdateStore()
        {
            controller.character.UpdateStore();

            controller.generator.UpdateStore();

            controller.control.UpdateStore();

            controller.counter.UpdateStore();
        }

        public virtual void UpdateRent()
        {
            controller.character.UpdateRent();

            controller.generator.UpdateRent();

            controller.control.UpdateRent();

            controller.counter.UpdateRent();
        }

        public virtual void UpdateMore()
        {
            controller.character.UpdateMore();

            controller.generator.UpdateMore();

            controller.control.UpdateMore();

            controller.counter.UpdateMore();
        }

        public virtual void UpdateWheel()
        {
            controller.character.UpdateWheel();

            controller.generator.UpdateWheel();

            controller.control.UpdateWheel();

            controller.counter.UpdateWheel();
        }

        public virtual void UpdateCapture()
        {
            controller.character.UpdateCapture();

            controller.generator.UpdateCapture();

            controller.control.UpdateCapture();

            controller.counter.UpdateCapture();
        }

        public virtual void UpdatePromotion()
        {
            controller.character.UpdatePromotion();

            controller.generator.UpdatePromotion();

            controller.control.UpdatePromotion();

            controller.counter.UpdatePromotion();
        }

        protected override void Update()
        {
            base.Update();

            // Runs after the base update. The fog takes the main camera's current colour each
            // frame, so colour tweens from UpdateColor tint the fog as well.
            RenderSettings.fogColor = Node_Color.GetColor(controller.cameras.main);
        }

        /// <summary>
        /// Holds the menu audio source, assigned in the Inspector.
        /// </summary>
        [System.Serializable]
        public struct Audio
        {
            public AudioSource menu;
        }

        /// <summary>
        /// Hue, saturation and value in 0..1, as Color.HSVToRGB expects.
        /// </summary>
        [System.Serializable]
        public struct Scheme
        {
            public float hue;
            public float saturation;
            public float value;
        }

        /// <summary>
        /// selectBall, selectPlate and selectSong hold the store selection, where 2001 means a
        /// random ball or plate. ball and plate hold the index in use after UpdateIndexes resolves
        /// that, and song mirrors selectSong.
        /// </summary>
        public struct Index
        {
            public int selectBall;
            public int selectPlate;
            public int ball;
            public int plate;
            public int selectSong;
            public int song;
        }
    }
}
