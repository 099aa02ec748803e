/*
 * Static helpers that carry out Node's setters on its transform and components. Transform values
 * are read and written in local space, with doubles narrowed to float. Where a needed component is
 * absent, most helpers do nothing, but Node_Camera needs a Camera. Node_Color keeps its own copy
 * of the colour on the node, and Node_Pause saves physics state on the node and walks the tree of
 * child Nodes.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor {
    /// <summary>
    /// Positions are local to the node's parent.
    /// </summary>
    public static class Node_Position {
        public static void SetPosition(Node node, double x, double y, double z) {
            node.transform.localPosition = new Vector3((float) x, (float) y, (float) z);
        }
        public static void SetPosition(Node node, Vector3 position) {
            node.transform.localPosition = position;
        }
        public static Vector3 GetPosition(Node node) {
            return node.transform.localPosition;
        }
        public static float GetPositionY(Node node) {
            return node.transform.localPosition.y;
        }
        public static float GetPositionZ(Node node) {
            return node.transform.localPosition.z;
        }
    }

    public static class Node_Scale {
        public static void SetScale(Node node, double value) {
            // The same value goes on all three axes.
            SetScale(node, value, value, value);
        }
        public static void SetScale(Node node, double x, double y, double z) {
            node.transform.localScale = new Vector3((float) x, (float) y, (float) z);
        }
        public static void SetScaleX(Node node, double x) {
            Vector3 scale = node.transform.localScale;
            SetScale(node, x, scale.y, scale.z);
        }
        public static void SetScaleZ(Node node, double z) {
            Vector3 scale = node.transform.localScale;
            SetScale(node, scale.x, scale.y, z);
        }
        /// <summary>
        /// The uniform scale, read from x.
        /// </summary>
        public static float GetScale(Node node) {
            // Only x is read, so a non-uniform scale reports its x.
            return node.transform.localScale.x;
        }
        public static float GetScaleX(Node node) {
            return node.transform.localScale.x;
        }
    }

    public static class Node_Rotation {
        public static void SetRotation(Node node, double x, double y, double z) {
            // Unity applies these Euler angles in the order z, x, then y.
            node.transform.localRotation = Quaternion.Euler((float) x, (float) y, (float) z);
        }
    }

    /// <summary>
    /// The node keeps its colour (white at first) and hands it to what draws it: the Camera's
    /// background, else the Renderer's material, and a UI Text.
    /// </summary>
    public static class Node_Color {
        public static void SetColor(Node node, Color color) {
            // The colour is stored before any component is checked, so GetColor and SetFade work
            // even on a node that draws nothing.
            node.color = color;
            Camera camera = node.GetComponent<Camera>();
            Renderer renderer = node.GetComponent<Renderer>();
            UnityEngine.UI.Text text = node.GetComponent<UnityEngine.UI.Text>();
            // A Camera wins over a Renderer on the same node; a Text is coloured independently, so
            // a Camera or Renderer and a Text can both change.
            if (camera) {
                camera.backgroundColor = color;
            } else if (renderer) {
                // Reading renderer.material gives this renderer its own material instance, so
                // other renderers that share the material keep their colour.
                renderer.material.color = color;
            }
            if (text) {
                text.color = color;
            }
        }
        public static void SetColor(Node node, double r, double g, double b, double a) {
            SetColor(node, new Color((float) r, (float) g, (float) b, (float) a));
        }
        public static Color GetColor(Node node) {
            return node.color;
        }
        /// <summary>
        /// Example: a stored colour (1, 0, 0, 1) with SetFade(0.5) becomes (1, 0, 0, 0.5) and is
        /// applied through SetColor.
        /// </summary>
        public static void SetFade(Node node, double alpha) {
            Color color = node.color;
            color.a = (float) alpha;
            SetColor(node, color);
        }
    }

    public static class Node_Physics {
        public static void ResetVelocity(Node node) {
            Rigidbody body = node.GetComponent<Rigidbody>();
            if (body) {
                // Only the linear velocity is cleared; the angular velocity stays.
                body.velocity = Vector3.zero;
            }
        }
        public static void SetVelocityZ(Node node, double z) {
            Rigidbody body = node.GetComponent<Rigidbody>();
            if (body) {
                // Keeps x and y: a velocity of (2, -1, 5) with SetVelocityZ(8) becomes (2, -1, 8).
                Vector3 velocity = body.velocity;
                velocity.z = (float) z;
                body.velocity = velocity;
            }
        }
        public static float GetVelocityZ(Node node) {
            Rigidbody body = node.GetComponent<Rigidbody>();
            // A node without a Rigidbody reports 0, the same as a body standing still.
            return body ? body.velocity.z : 0;
        }
        public static void SetGravity(Node node, bool on = true) {
            Rigidbody body = node.GetComponent<Rigidbody>();
            if (body) {
                body.useGravity = on;
            }
        }
    }

    public static class Node_Misc {
        public static void SetParent(Node node, Node parent, bool worldPositionStays = true) {
            // A null parent moves the node to the scene root. With worldPositionStays true, the
            // world position is kept and the local values change to match.
            node.transform.SetParent(parent ? parent.transform : null, worldPositionStays);
        }
        /// <summary>
        /// Loads Resources/path as the main texture of the node's material; a missing file leaves it.
        /// </summary>
        public static void SetTexture(Node node, string path) {
            // The path is relative to a Resources folder and has no extension; Load returns null
            // when nothing matches.
            Texture2D texture = Resources.Load<Texture2D>(path);
            Renderer renderer = node.GetComponent<Renderer>();
            if (texture && renderer) {
                renderer.material.mainTexture = texture;
            }
        }
        public static void SetSprite(Node node, Sprite sprite) {
            SpriteRenderer renderer = node.GetComponent<SpriteRenderer>();
            if (renderer) {
                renderer.sprite = sprite;
            }
        }
    }

    public static class Node_Camera {
        public static void SetField(Node node, double value) {
            // The node must have a Camera component; the value is the vertical field of view in
            // degrees.
            node.GetComponent<Camera>().fieldOfView = (float) value;
        }
    }

    /// <summary>
    /// Pause holds the node's tweens and freezes its Rigidbody (kinematic, still), keeping the
    /// velocity and kinematic flag that Resume gives back, and so for every node under it.
    /// Pausing twice keeps the first values.
    /// </summary>
    public static class Node_Pause {
        public static void Pause(Node node) {
            if (node.pause.state) {
                return;
            }
            // The flag is set before any change, so a repeat call returns at the guard above and
            // keeps the saved values.
            node.pause.state = true;
            DOTween.Pause(node);
            // Tweens made by DOTween shortcuts on the transform target the transform rather than
            // the node, so both targets are paused.
            DOTween.Pause(node.transform);
            Rigidbody body = node.GetComponent<Rigidbody>();
            if (body) {
                // The velocity and flag are saved before being overwritten. Example: a dynamic
                // body moving at (0, 0, 6) saves (0, 0, 6) and false, then stands still as
                // kinematic.
                node.pause.velocity = body.velocity;
                node.pause.kinematic = body.isKinematic;
                body.velocity = Vector3.zero;
                body.isKinematic = true;
            }
            // Only direct children that carry a Node are paused and recursed into; anything under
            // a child without a Node is not reached.
            foreach (Transform child in node.transform) {
                Node inner = child.GetComponent<Node>();
                if (inner) Pause(inner);
            }
        }
        public static void Resume(Node node) {
            if (!node.pause.state) {
                return;
            }
            node.pause.state = false;
            DOTween.Play(node);
            DOTween.Play(node.transform);
            Rigidbody body = node.GetComponent<Rigidbody>();
            if (body) {
                // The kinematic flag goes back first, so a body that was dynamic is dynamic again
                // when its saved velocity is written.
                body.isKinematic = node.pause.kinematic;
                body.velocity = node.pause.velocity;
            }
            // Any child still flagged as paused resumes here, even one that was paused on its own
            // before its parent.
            foreach (Transform child in node.transform) {
                Node inner = child.GetComponent<Node>();
                if (inner) Resume(inner);
            }
        }
    }
}
