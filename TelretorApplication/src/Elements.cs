/*
 * Holds the object pools for level pieces and effects and lets the game clear, pause or resume
 * them together; it also defines the ball and boost elements. The ball stops itself on any trigger
 * contact. It then either lands on an obstacle and moves the character and song controller on, or
 * sends the game to LOSE. Ball.Reset puts it back in play.
 */
using UnityEngine;

namespace Telretor.Application
{
    public class Elements : MonoBehaviour
    {
        [Header("Elements references")]
        public Pool decoration1;
        public Pool decoration2;
        public Pool decoration3;
        public Pool plate;
        public Pool boost;
        public Pool coin;
        public Pool characterDecoration1;
        public Pool characterDecoration2;
        public Pool characterDecoration3;
        public Pool currency;
        public Pool wheelParticle;
        public Pool point;
        public Pool pointDecoration;
        public Pool plateDecoration;
        public Pool plateDecoration1;
        public Pool color;
        public Pool colorDecoration;

        public Elements(){}
        /// <summary>
        /// Clear, Pause and Resume each forward to every pool except currency, which none of them
        /// touch.
        /// </summary>
        public virtual void Clear() {
            decoration1.Clear();
            decoration2.Clear(); decoration3.Clear(); plate.Clear(); boost.Clear(); coin.Clear();
            characterDecoration1.Clear(); characterDecoration2.Clear(); characterDecoration3.Clear();
            wheelParticle.Clear(); point.Clear(); pointDecoration.Clear(); plateDecoration.Clear();
            plateDecoration1.Clear(); color.Clear(); colorDecoration.Clear(); }

        public virtual void Pause() {
            decoration1.Pause();
            decoration2.Pause(); decoration3.Pause(); plate.Pause(); boost.Pause(); coin.Pause();
            characterDecoration1.Pause(); characterDecoration2.Pause(); characterDecoration3.Pause();
            wheelParticle.Pause(); point.Pause(); pointDecoration.Pause(); plateDecoration.Pause();
            plateDecoration1.Pause(); color.Pause(); colorDecoration.Pause(); }

        public virtual void Resume() {
            decoration1.Resume();
            decoration2.Resume(); decoration3.Resume(); plate.Resume(); boost.Resume(); coin.Resume();
            characterDecoration1.Resume(); characterDecoration2.Resume(); characterDecoration3.Resume();
            wheelParticle.Resume(); point.Resume(); pointDecoration.Resume(); plateDecoration.Resume();
            plateDecoration1.Resume(); color.Resume(); colorDecoration.Resume(); }
    }

    namespace Entities
    {
        public class Ball : Element
        {
            public Character character;
            public Collider collider;

            public Ball() { }
            protected override void OnCreate(){ base.OnCreate(); }
            protected override void OnDestroy() { base.OnDestroy(); }

            /// <summary>
            /// Does not call the base implementation, so its colour logic never runs for the ball.
            /// </summary>
            protected override void UpdateColor()
            {
            }

            protected override void OnTriggerEnter(Collider collider)
            {
                // Done runs before the tag check, so the ball freezes and its collider turns off
                // on any contact; no second trigger can fire until Reset.
                this.Done();
                switch (collider.gameObject.tag)
                {
                    case "OBSTACLE":
                        this.character.Move(); controller.controllers.songs.OnGame();
                        // The plate is looked up on the hit object or its parents;
                        // GetComponentInParent returns null when there is none.
                        character.OnGround(true, collider, collider.gameObject.GetComponentInParent<Plate>());
                        break;
                    // Any tag other than OBSTACLE ends the run.
                    default:
                        controller.ChangeState(Controller.State.LOSE);
                        break;
                }
            }

            public void Reset()
            {
                // Reset undoes Done: it lifts the ball to height 3, re-enables the collider and
                // gives physics control back; gravity stays off until Character.OnGame starts the run.
                this.SetGravity(false);
                this.SetPositionY(3);
                this.collider.enabled = true;
                this.GetComponent<Rigidbody>().isKinematic = false;
                // Physics.gravity is scene-wide, so this sets gravity for every rigidbody, at
                // about twice Unity's default of -9.81.
                Physics.gravity = new Vector3(0, -19.6f, 0);
            }

            /// <summary>
            /// With the rigidbody kinematic and gravity off, the ball is held at height 0 and no
            /// longer moved by physics.
            /// </summary>
            private void Done()
            {
                this.collider.enabled = false;
                this.SetGravity(false);
                this.SetPositionY(0);
                this.GetComponent<Rigidbody>().isKinematic = true;
            }

            public virtual void UpdateTexture()
            {
                // The texture path is built from the environment's current ball index, such as
                // Balls/3 for index 3.
                this.SetTexture("Balls/" + controller.environment.index.ball);
            }
        }

        /// <summary>
        /// Boost adds nothing to Element beyond create and destroy hooks that only call the base.
        /// </summary>
        public class Boost : Element
        {
            public Boost() { }
            protected override void OnCreate() { base.OnCreate(); }
            protected override void OnDestroy() { base.OnDestroy(); }
        }
    }
}
