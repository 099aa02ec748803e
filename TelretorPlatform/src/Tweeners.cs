/*
 * Static helpers that build DOTween tweens for a Node. Every tween built here is given
 * SetTarget(node), so a DOTween Kill, Pause or Play given that node reaches it. Durations and
 * values come in as double and are narrowed to float for DOTween. Move, Scale and RotateBy drive
 * the local transform, Fade and Color go through Node_Color, and Field drives a Camera. Name and
 * Loops return empty sequences that are remembered in a weak table. Configure later looks such a
 * tween up by reference and turns it into an id or a loop setting on the sequence it belongs to.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;

namespace Telretor {
    public static class Tweener_Delay {
        public static Tween Delay(Node node, double duration) {
            return DOTween.Sequence().AppendInterval((float) duration).SetTarget(node);
        }
    }

    /// <summary>
    /// Finish calls the action when reached. Name and Loops are marks for Node.Sequence, which
    /// takes them as the sequence's id and loops instead of playing them; Loops without a count is
    /// forever.
    /// </summary>
    public static class Tweener_Misc {
        /// <summary>
        /// Keyed by the mark tween itself, so a mark and its value can be collected once nothing
        /// references the tween. A Tuple&lt;int, LoopType&gt; value means loops; any other value is
        /// an id.
        /// </summary>
        static readonly ConditionalWeakTable<Tween, object> marks = new ConditionalWeakTable<Tween, object>();

        public static Tween Finish(Node node, Action action) {
            // The lambda adapts the Action to DOTween's TweenCallback, which is a distinct
            // delegate type.
            return DOTween.Sequence().AppendCallback(delegate () {
                action();
            }).SetTarget(node);
        }
        public static Tween Name(Node node, string name) {
            return Mark(node, name);
        }
        public static Tween Loops(Node node) {
            // -1 is DOTween's count for loops without end; the Restart type starts each loop from
            // the beginning.
            return Loops(node, -1, LoopType.Restart);
        }
        public static Tween Loops(Node node, LoopType type) {
            return Loops(node, -1, type);
        }
        public static Tween Loops(Node node, int count, LoopType type) {
            return Mark(node, Tuple.Create(count, type));
        }
        static Tween Mark(Node node, object value) {
            Tween mark = DOTween.Sequence().SetTarget(node);
            // ConditionalWeakTable.Add throws on a key it already holds, but each call marks a
            // freshly made sequence.
            marks.Add(mark, value);
            return mark;
        }
        internal static bool Configure(Sequence sequence, Tween item) {
            object value;
            // A null item, or any tween not made by Mark, gives false so the caller treats it as
            // an ordinary tween.
            if (item == null || !marks.TryGetValue(item, out value)) {
                return false;
            }
            Tuple<int, LoopType> loops = value as Tuple<int, LoopType>;
            if (loops != null) {
                sequence.SetLoops(loops.Item1, loops.Item2);
            } else {
                // Name marks land here, so the name becomes the sequence's id and can be given to
                // DOTween.Kill or Pause.
                sequence.SetId(value);
            }
            return true;
        }
    }

    /// <summary>
    /// Moves in the parent's space: Move to a position, MoveBy an offset.
    /// </summary>
    public static class Tweener_Move {
        public static Tweener Move(Node node, double duration, double x, double y, double z) {
            Transform transform = node.transform;
            return DOTween.To(() => transform.localPosition, v => transform.localPosition = v,
                new Vector3((float) x, (float) y, (float) z), (float) duration).SetTarget(node);
        }
        public static Tweener MoveBy(Node node, double duration, double x, double y, double z) {
            // SetRelative makes x, y and z the change from the local position at the tween's
            // start. For example, MoveBy(node, 1, 0, 2, 0) from (1, 0, 0) ends at (1, 2, 0).
            return Move(node, duration, x, y, z).SetRelative();
        }
    }

    public static class Tweener_Scale {
        public static Tweener Scale(Node node, double duration, double value) {
            return Scale(node, duration, value, value, value);
        }
        public static Tweener Scale(Node node, double duration, double x, double y, double z) {
            Transform transform = node.transform;
            return DOTween.To(() => transform.localScale, v => transform.localScale = v,
                new Vector3((float) x, (float) y, (float) z), (float) duration).SetTarget(node);
        }
    }

    public static class Tweener_Rotate {
        /// <summary>
        /// Turns by x, y, z degrees from the angles at its start.
        /// </summary>
        public static Tweener RotateBy(Node node, double duration, double x, double y, double z) {
            Transform transform = node.transform;
            // Interpolation runs in euler space, and each value is written through
            // Quaternion.Euler, so a turn can pass 360. For example, z from 350 by 90 runs up to
            // 440, which is the same as 80.
            return DOTween.To(() => transform.localEulerAngles, v => transform.localRotation = Quaternion.Euler(v.x, v.y, v.z),
                new Vector3((float) x, (float) y, (float) z), (float) duration).SetRelative().SetTarget(node);
        }
    }

    /// <summary>
    /// Tweens the node's colour through Node_Color: Fade its alpha, Color all four channels.
    /// </summary>
    public static class Tweener_Color {
        public static Tweener Fade(Node node, double duration, double alpha) {
            // Only alpha is tweened; its start is the alpha GetColor reports when the tween first
            // plays.
            return DOTween.To(() => Node_Color.GetColor(node).a, a => Node_Color.SetFade(node, a),
                (float) alpha, (float) duration).SetTarget(node);
        }
        public static Tweener Color(Node node, double duration, Color color) {
            return DOTween.To(() => Node_Color.GetColor(node), c => Node_Color.SetColor(node, c),
                color, (float) duration).SetTarget(node);
        }
        public static Tweener Color(Node node, double duration, double r, double g, double b, double a) {
            return Color(node, duration, new Color((float) r, (float) g, (float) b, (float) a));
        }
    }

    public static class Tweener_Camera {
        public static Tweener Field(Node node, double duration, double value) {
            // The camera is looked up once, when the tween is built, and both the getter and the
            // setter use that component.
            Camera camera = node.GetComponent<Camera>();
            return DOTween.To(() => camera.fieldOfView, v => camera.fieldOfView = v,
                (float) value, (float) duration).SetTarget(node);
        }
    }
}
