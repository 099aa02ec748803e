/*
 * Gives every scene object a common base. Unity's Start is forwarded to OnStart, so subclasses
 * override virtual hooks instead of hiding Unity's messages. Create and Destroy switch the
 * GameObject on and off and keep states.create in step with it. Sequence and Spawn build DOTween
 * sequences tagged with this node. The setters hand their work to the static Node_* helpers.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Telretor {
    /// <summary>
    /// The base of every entity. states.create is true between Create and Destroy; pools reuse a
    /// node, so OnCreate runs on every Create. Tweens made here target the node, so StopTweens and
    /// Node_Pause reach them.
    /// </summary>
    public class Node : MonoBehaviour {
        public struct States {
            public bool create;
        }
        public struct PauseState {
            public bool state;
            internal Vector3 velocity;
            internal bool kinematic;
        }

        public States states;
        public PauseState pause;
        internal Color color = Color.white;

        /// <summary>
        /// Unity calls Start once, before the first Update of an enabled object; it only forwards
        /// to OnStart.
        /// </summary>
        void Start() {
            OnStart();
        }
        protected virtual void OnStart() { }
        protected virtual void OnCreate() { }
        /// <summary>
        /// Unity also sends the OnDestroy message by name when the GameObject is really destroyed,
        /// so this hook runs then as well as from Destroy(bool).
        /// </summary>
        protected virtual void OnDestroy() { }
        protected virtual void Update() { }
        protected virtual void OnBecameVisible() { }
        protected virtual void OnBecameInvisible() { }

        /// <summary>
        /// The object is activated and flagged before OnCreate runs, so the hook sees an active,
        /// created node. It returns this so calls can be chained.
        /// </summary>
        public virtual Node Create() {
            gameObject.SetActive(true);
            states.create = true;
            OnCreate();
            return this;
        }
        public void Destroy() {
            Destroy(false);
        }
        /// <summary>
        /// Tweens are killed first; with complete true, DOTween jumps them to their end values, so
        /// a fade reaches its target before the node hides. OnDestroy runs while the object is
        /// still active.
        /// </summary>
        public void Destroy(bool complete) {
            StopTweens(complete);
            states.create = false;
            OnDestroy();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the items one after another. Tweener_Misc.Name and Tweener_Misc.Loops items are
        /// not played: they give the sequence its id and its loops.
        /// </summary>
        public Sequence Sequence(params Tween[] items) {
            // SetTarget(this) is what lets StopTweens and Node_Pause find this sequence by its
            // node.
            Sequence sequence = DOTween.Sequence().SetTarget(this);
            foreach (Tween item in items) {
                if (!Tweener_Misc.Configure(sequence, item)) {
                    sequence.Append(item);
                }
            }
            return sequence;
        }
        /// <summary>
        /// Plays the items together, all starting now.
        /// </summary>
        public Sequence Spawn(params Tween[] items) {
            // Unlike Sequence, the items are not passed through Tweener_Misc.Configure.
            Sequence sequence = DOTween.Sequence().SetTarget(this);
            foreach (Tween item in items) {
                sequence.Join(item);
            }
            return sequence;
        }
        public void StopTweens(bool complete = false) {
            DOTween.Kill(this, complete);
        }
        /// <summary>
        /// DOTween.Kill with a string matches tweens by id on any target, not only those of this
        /// node.
        /// </summary>
        public void StopTween(string name) {
            DOTween.Kill(name);
        }
        public Tweener Scale(double duration, double value) {
            return Tweener_Scale.Scale(this, duration, value);
        }
        public Tweener Fade(double duration, double value) {
            return Tweener_Color.Fade(this, duration, value);
        }
        public Tween Finish(Action action) {
            return Tweener_Misc.Finish(this, action);
        }

        public void SetPosition(double x, double y, double z) {
            Node_Position.SetPosition(this, x, y, z);
        }
        /// <summary>
        /// Keeps the local y and z.
        /// </summary>
        public void SetPositionX(double x) {
            Node_Position.SetPosition(this, x, Node_Position.GetPositionY(this), Node_Position.GetPositionZ(this));
        }
        /// <summary>
        /// Keeps the local x and z.
        /// </summary>
        public void SetPositionY(double y) {
            Node_Position.SetPosition(this, Node_Position.GetPosition(this).x, y, Node_Position.GetPositionZ(this));
        }
        public void SetScale(double value) {
            Node_Scale.SetScale(this, value);
        }
        public void SetScaleX(double x) {
            Node_Scale.SetScaleX(this, x);
        }
        public void SetScaleZ(double z) {
            Node_Scale.SetScaleZ(this, z);
        }
        /// <summary>
        /// Sets the z rotation only and resets x and y to 0.
        /// </summary>
        public void SetRotation(double z) {
            Node_Rotation.SetRotation(this, 0, 0, z);
        }
        public void SetColor(Color color) {
            Node_Color.SetColor(this, color);
        }
        /// <summary>
        /// Changes the alpha of the stored colour, then reapplies the whole colour.
        /// </summary>
        public void SetFade(double alpha) {
            Node_Color.SetFade(this, alpha);
        }
        public void SetParent(Node parent) {
            Node_Misc.SetParent(this, parent);
        }
        public void SetTexture(string path) {
            Node_Misc.SetTexture(this, path);
        }
        public void SetGravity(bool on = true) {
            Node_Physics.SetGravity(this, on);
        }
    }
}
