/*
 * Drives the player character: it moves the character forward along z, bounces its ball on each
 * plate it lands on, and scores, recolours or ends the run depending on what is under it.
 * Element's trigger dispatch calls OnGround when a plate trigger is entered or left, and OnGround
 * chooses between endless mode, scoring, a colour change or a loss. Speed, rotation and the ground
 * flag are shared between landing, Move, Reset and the per-frame updates. Each landing schedules a
 * short delayed effect parented to the plate, then calls Jump, which tweens the ball up and down
 * over one song time step and pulses the shadow alongside.
 */
using System;
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public partial class Character : Element
    {
        [Header("Character references")]
        public Node content;
        public Node decoration;
        public Ball ball;
        public GameObject shadow;
        public Collider collider;

        [Header("Character audio references")]
        public Audio audio;

        [Header("Character settings")]
        public double rotationDecreaseFactor;
        public double speedDecreaseFactor;

        /// <summary>
        /// Degrees the ball turns around the X axis on every unpaused frame; each landing sets it
        /// to 20.
        /// </summary>
        protected double rotation;
        /// <summary>
        /// True while the character is inside a plate trigger; only OnGround writes it.
        /// </summary>
        protected bool ground;
        
        /// <summary>
        /// Forward z velocity. Move copies it from the songs controller, Reset and OnCreate zero
        /// it, and UpdateGame applies it again each frame.
        /// </summary>
        private float speed;

        protected override void OnCreate()
        {
            base.OnCreate();

            rotation = 0;
            speed = 0;

            // The scale is set before it is read back on the content node, so content always
            // starts at 0.8 as well.
            Node_Scale.SetScale(this, 0.8f);
            Node_Position.SetPosition(this, 0, 0, 0);
            Node_Rotation.SetRotation(this, 0, 0, 0);
            Node_Scale.SetScale(content, Node_Scale.GetScale(this));
            Node_Physics.ResetVelocity(this);

            UpdateTexture();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnCollisionStayWithPlate(Collision collision, Plate plate)
        {
            base.OnCollisionStayWithPlate(collision, plate);
        }

        protected override void OnCollisionEnterWithPlate(Collision collision, Plate plate)
        {
            base.OnCollisionEnterWithPlate(collision, plate);
        }

        protected override void OnTriggerEnterWithCoin(Collider collider, Coin coin)
        {
            base.OnTriggerEnterWithCoin(collider, coin);
            // The coin is removed first so its trigger cannot be counted again, and then both the
            // counter and the mission controller receive one currency event.
            coin.Destroy();
            controller.counter.OnCurrency();
            controller.controllers.mission.OnCurrency();
        }

        protected override void OnTriggerExitWithCoin(Collider collider, Coin coin)
        {
            base.OnTriggerExitWithCoin(collider, coin);
        }

        protected override void OnTriggerEnterWithPlate(Collider collider, Plate plate)
        {
            base.OnTriggerEnterWithPlate(collider, plate);
            
            // OnGround runs before the plate's tweens are stopped, so any jump or effect it starts
            // is not affected by that stop.
            OnGround(true, collider, plate);
            plate.StopTweens(false);
        }

        protected override void OnTriggerExitWithPlate(Collider collider, Plate plate)
        {
            base.OnTriggerExitWithPlate(collider, plate);

            OnGround(false, collider, plate);
        }

        /// <summary>
        /// Handles both landing on a plate and leaving it. An END_GAME plate switches the song to
        /// endless mode and returns early, with no raycast or scoring. Any other plate must show a
        /// collider within 2 units below the character: with a hit it scores or recolours and then
        /// jumps, and with no hit the run is lost.
        /// </summary>
        public virtual void OnGround(bool ground, Collider collider, Plate plate)
        {
            this.ground = ground;
            if (this.ground)
            {
                // Starts the per-frame ball spin again on every landing.
                rotation = 20;
                
                if (plate.position.type == PlateType.END_GAME)
                {
                    controller.controllers.songs.SwichEndlessMode();
                    // Endless mode can change the song speed, so speed is read only after the
                    // switch and then applied by Move.
                    speed = controller.controllers.songs.speed;
                    controller.environment.UpdateColor();
                    Move();
                    Jump();
                    Sequence(
                        Tweener_Delay.Delay(this, 0.05),
                        Tweener_Misc.Finish(this, (() =>
                    {
                        var particle = (Telretor.Entities.Text)(controller.elements.plateDecoration1.Create());
                        Node_Position.SetPosition(particle, 0, 0, 0);
                        Node_Misc.SetParent(particle, plate, false);
                        particle.SetText("END LESS");

                        particle.Sequence(Tweener_Move.Move(particle, 0.3, 0, 2, 0));
                        particle.Sequence(Tweener_Scale.Scale(particle, 0.3f, 1).SetEase(Ease.InCubic));
                    }))
                    );
                    // Returning here skips the raycast, so an end plate never scores and can never
                    // trigger a loss.
                    return;
                }
                
                var direction = transform.TransformDirection(Vector3.up);
                // The ray points opposite the character's up axis and reaches 2 units. A plate
                // whose collider was lowered by DisableColliders can fall outside that range.
                if (Physics.Raycast(transform.position, -direction, out RaycastHit hit, 2))
                {
                    // The last plate that was landed on; Reset uses it as the respawn point.
                    controller.controllers.songs.currentPosition = plate.position;
                    
                    Sequence(
                        Tweener_Delay.Delay(this, 0.05),
                        Tweener_Misc.Finish(this, (() =>
                        {
                            var particle = (PlateDecoration)(controller.elements.plateDecoration.Create());
                            Node_Misc.SetParent(particle, plate, false);
                            Node_Position.SetPosition(particle, 0, 0, 0);
                            // A 0.05 s delay comes before the ring effect. The ring takes the
                            // plate shape's colour at alpha 0.35, grows to full size over 0.3 s
                            // and then shrinks back to 0.
                            Node_Color.SetFade(particle, 1);

                            var color = Node_Color.GetColor(plate.shape);
                            color.a = 0.35f;
                            Node_Color.SetColor(particle.element, color);
                            Node_Scale.SetScale(particle, 0);
                            particle.Sequence(
                                Tweener_Scale.Scale(particle, 0.3, 1, 1, 1).SetEase(Ease.OutCubic),
                                Tweener_Scale.Scale(particle, 0.3, 0, 0, 0));
                        }))
                        );

                    // Landing on the plate with index 1 is what starts the game on the songs
                    // controller.
                    if (plate.GetIndex() == 1)
                    {
                        controller.controllers.songs.OnGame();
                    }

                    if (hit.collider.CompareTag("COLOR"))
                    {
                        var node = hit.collider.GetComponent<Node>();
                        controller.environment.UpdateColor();
                        Sequence(
                            Tweener_Delay.Delay(this, 0.05),
                            Tweener_Misc.Finish(this, (() =>
                            {
                                var particle = controller.elements.colorDecoration.Create();
                                Node_Position.SetPosition(particle, Node_Position.GetPosition(node));
                                Node_Misc.SetParent(particle, plate, false);
                                node.Destroy();
                                // New plates read this colour in Plate.OnCreate, so plates created
                                // after this pickup use the new control colour too.
                                controller.generator.components.plate.plateColor = Node_Color.GetColor(controller.control);
                                // Every plate in play gets two coroutines that run at once, one
                                // fading its colour to the control colour and one growing its
                                // shape to the generator's maximum size.
                                foreach (var element in controller.elements.plate.GetElements())
                                {
                                    var ePlate = (Plate)(element);
                                    StartCoroutine(ePlate.ChangeColor(Node_Color.GetColor(ePlate.shape), Node_Color.GetColor(controller.control)));
                                    
                                    StartCoroutine(ePlate.ChangeSize(Node_Scale.GetScaleX(ePlate.shape), controller.generator.components.plate.settings.plate.maxSize));
                                }
                            }))
                        );
                    }
                    else if (hit.collider.CompareTag("POINT"))
                    {
                        var node = hit.collider.GetComponent<Node>();
                        node.Destroy();
                        // A point pickup adds 2 to the score, with a "+2" label; a plain landing
                        // adds one through the default OnScore call.
                        controller.counter.OnScore(2);
                        Sequence(
                            Tweener_Delay.Delay(this, 0.05),
                            Tweener_Misc.Finish(this, (() =>
                            {
                                var particle = controller.elements.pointDecoration.Create();
                                Node_Position.SetPosition(particle, Node_Position.GetPosition(hit.collider.gameObject.GetComponent<Node>()));
                                Node_Misc.SetParent(particle, plate, false);
                                Node_Scale.SetScale(particle, 0);
                                Node_Color.SetFade(particle, 1);
                                particle.Sequence(Tweener_Color.Fade(particle, 0.2, 0));
                                particle.Sequence(Tweener_Scale.Scale(particle, 0.2, 0.4f, 0.1f, 0.4f).SetEase(Ease.OutCubic));
                            }))
                        );
                        
                        Sequence(
                            Tweener_Delay.Delay(this, 0.05),
                            Tweener_Misc.Finish(this, (() =>
                            {
                                var particle = (Telretor.Entities.Text)(controller.elements.plateDecoration1.Create());
                                Node_Position.SetPosition(particle, 0, 0, 0);
                                Node_Misc.SetParent(particle, plate, false);
                                particle.SetText("+2");
                                
                                particle.Sequence(Tweener_Move.Move(particle, 0.3, 0, 2, 0));
                                particle.Sequence(Tweener_Scale.Scale(particle, 0.3f, 1).SetEase(Ease.InCubic));
                            }))
                        );
                    }
                    else
                    {
                        controller.counter.OnScore();

                        Sequence(
                            Tweener_Delay.Delay(this, 0.05),
                            Tweener_Misc.Finish(this, (() =>
                            {
                                var particle = (Telretor.Entities.Text)(controller.elements.plateDecoration1.Create());
                                Node_Position.SetPosition(particle, 0, 0, 0);
                                Node_Misc.SetParent(particle, plate, false);
                                particle.SetText("+1");
                                
                                particle.Sequence(Tweener_Move.Move(particle, 0.3, 0, 2, 0));
                                particle.Sequence(Tweener_Scale.Scale(particle, 0.3f, 1).SetEase(Ease.InCubic));
                            }))
                        );
                    }

                    // The jump is started only on a successful landing; the END_GAME branch starts
                    // its own jump before it returns.
                    Jump();
                }
                else
                {
                    // If nothing lies under the character, the landing counts as a fall and the
                    // controller switches to the LOSE state.
                    controller.ChangeState(Controller.State.LOSE);
                }
            }
            else
            {
                // Leaving a plate stops the tween named "animation"; it does not change speed or
                // velocity.
                StopTween("animation");
            }
        }

        public virtual void OnGame()
        {
            // Gravity is enabled on the ball itself, and at the same time the main camera's field
            // of view eases to 70 over 1.5 s.
            Node_Physics.SetGravity(ball);
            controller.cameras.main.Sequence(Tweener_Camera.Field(controller.cameras.main, 1.5f, 70).SetEase(Ease.OutSine));
        }

        public virtual void OnPrepare()
        {
            // Create runs first, so OnCreate resets the transform before the ball texture is
            // refreshed.
            Create();
            UpdateTexture();
        }

        public virtual void OnMenu()
        {
            Reset();
        }

        /// <summary>
        /// Puts the character back at the last landed plate with zero speed and its collider off;
        /// Move turns the collider back on.
        /// </summary>
        public virtual void Reset()
        {
            speed = 0;
            Node_Physics.ResetVelocity(this);
            // Because the collider is disabled, no plate or coin triggers fire while the character
            // is parked; Move turns it back on.
            collider.enabled = false;
            ball.Reset();
            // Height is forced to 0, and only x and z come from the stored plate position.
            Node_Position.SetPosition(this, controller.controllers.songs.currentPosition.position.x, 0,
                controller.controllers.songs.currentPosition.position.z);
            
            // Only the first plate whose index matches the stored position is swapped out, and the
            // loop stops right after it.
            foreach (var element in controller.elements.plate.GetElements())
            {
                if (((Plate)element).index == controller.controllers.songs.currentPosition.index)
                {
                    var newPlate = (Plate)(controller.elements.plate.Create());
                    // Plate.OnCreate raises the collider to its normal place, so DisableColliders
                    // has to run after Create to leave the replacement plate's collider lowered.
                    newPlate.DisableColliders();
                    newPlate.position = ((Plate)element).position;
                    Node_Position.SetPosition(newPlate, Node_Position.GetPosition(element));
                    element.Destroy();
                    break;
                }
            }
        }
        
        public virtual void OnPause() { }
        public virtual void OnFinish() { }
        public virtual void OnRevive() { }
        public virtual void OnStore() { }
        public virtual void OnRent() { }
        public virtual void OnMore() { }
        public virtual void OnWheel() { }
        public virtual void OnCapture() { }
        public virtual void OnPromotion() { }
        
        public virtual void OnLose()
        {
            Node_Physics.ResetVelocity(this);
            // The tween runs on the ball's sequence but shrinks the whole character to 0 over 1 s,
            // and the character destroys itself once that finishes.
            ball.Sequence(
                Tweener_Scale.Scale(this, 1, 0),
                Tweener_Misc.Finish(this, (() => Destroy()))
            );
            
            Vibration.Vibrate(Vibration.Style.HEAVY);
        }
        
        public virtual void UpdateMenu() { }
        public virtual void UpdateGame()
        {
            // Applying the velocity every frame keeps the forward speed steady under physics, and
            // speed is 0 until Move has been called.
            Node_Physics.SetVelocityZ(this, speed);
        }
        public virtual void UpdateFinish() { }
        public virtual void UpdateRevive() { }
        public virtual void UpdatePrepare() { }
        public virtual void UpdateStore() { }
        public virtual void UpdateRent() { }
        public virtual void UpdateMore() { }
        public virtual void UpdateWheel() { }
        public virtual void UpdateCapture() { }
        public virtual void UpdatePromotion() { }

        protected virtual void UpdateRotation()
        {
            // Math.Max stops a negative rotation from turning the ball backwards; a value of 0
            // leaves it still.
            ball.transform.RotateAround(ball.transform.position, new Vector3(1, 0, 0),
                (float)Math.Max(0, rotation));
        }

        protected virtual void UpdateContent()
        {
            // The content node follows the character's x and z but takes its height from the ball,
            // so it rises and falls with each jump.
            Node_Position.SetPosition(content, transform.position.x, ball.transform.position.y, transform.position.z);
        }

        protected override void Update()
        {
            base.Update();

            // While paused, the content stops following and the ball stops spinning.
            if (!pause.state)
            {
                UpdateContent();
                UpdateRotation();
            }
        }

        public void Move()
        {
            speed = controller.controllers.songs.speed;
            Node_Physics.SetVelocityZ(this, speed);
            // Turning the collider back on here reverses what Reset did, so plate triggers fire
            // again once movement starts.
            collider.enabled = true;
        }

        private void AnimShadow()
        {
            float shadowLocalScale = 0.1f;
            // The shadow shrinks to zero over the first half time step and returns to 0.1 over the
            // second, matching the ball's rise and fall in Jump.
            shadow.transform.DOScale(0 * shadowLocalScale, controller.controllers.songs.timeStep/2).SetEase(Ease.OutExpo).OnComplete(
                (() =>
                {
                    shadow.transform.DOScale(1 * shadowLocalScale, controller.controllers.songs.timeStep/2).SetEase(Ease.InExpo);
                }));
            
        }
        
        public void Jump()
        {
            controller.controllers.songs.PrintInfo();
            controller.controllers.mission.OnJump();
            // The jump height is a quarter of the song distance, kept between 2.5 and 3.5. For
            // example, distance 8 gives 2, which is raised to 2.5; distance 12 gives 3; distance
            // 20 gives 5, which is capped at 3.5.
            float jumpForce = Math.Min(Math.Max(controller.controllers.songs.distance / 4, 2.5f), 3.5f);
            
            // A yoyo with two loops runs up and then down, each half lasting timeStep/2, so a
            // whole jump lasts exactly one time step.
            ball.transform.DOMoveY(jumpForce, controller.controllers.songs.timeStep/2).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutCubic).OnStart((() =>
                {
                })).OnComplete((() =>
                {
                    // Snaps the ball back to its local origin once the jump ends, which clears any
                    // drift left by the easing.
                    Node_Position.SetPosition(ball, Vector3.zero);
                }));
            
            AnimShadow();
            
        }
        
        public virtual void UpdateTexture()
        {
            ball.UpdateTexture();
        }
    }
}
