/*
 * A platform the character lands on. On creation it is moved under the environment, coloured and
 * sized from the plate generator's settings, and its collider is raised into place. Character
 * lowers that collider on a parked replacement plate and runs ChangeColor and ChangeSize as
 * coroutines when a colour pickup is collected. Its index and position identify it as a respawn
 * point.
 */
using System.Collections;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Plate : Element
    {
        [Header("Plate references")]
        public Node shape;
        public Node plane;
        public Node tube;

        [Header("Plate references")] 
        public BoxCollider collider1;
        /// <summary>
        /// Plate data that Character stores as the respawn point; its position gives the x and z
        /// used by Reset.
        /// </summary>
        public PlatePosition position;

        protected double speed;
        /// <summary>
        /// Compared with the stored position's index in Character.Reset, and an index of 1 starts
        /// the game.
        /// </summary>
        public int index;

        public void SwitchPlane()
        {
            // Sets the shape's x and z scale to a fixed 4, leaving its height untouched.
            Node_Scale.SetScaleX(shape, 4);
            Node_Scale.SetScaleZ(shape, 4);
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            // The shape node is created before any colour, scale or texture is applied to it.
            shape.Create();
            // A plate created under a PlateDecoration removes that decoration, before it is moved
            // to the environment.
            if (GetComponentInParent<PlateDecoration>())
            {
                GetComponentInParent<PlateDecoration>().Destroy();
            }

            Node_Misc.SetParent(this, controller.environment.parent, false);
            plane.Destroy();
            // The index argument does not affect where the collider goes.
            EnableColliders(0);
            
            UpdateTexture();

            Node_Color.SetColor(this, controller.generator.components.plate.plateColor);
            Node_Color.SetColor(tube, controller.generator.components.plate.plateColor);
            // Every new plate starts at the generator's maximum size, the same size ChangeSize
            // grows existing plates to.
            Node_Scale.SetScaleX(shape, controller.generator.components.plate.settings.plate.maxSize);
            Node_Scale.SetScaleZ(shape, controller.generator.components.plate.settings.plate.maxSize);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public virtual void EnableColliders(int index)
        {
            collider1.center = new Vector3(0, 2, 0.5f);
        }

        public virtual void DisableColliders()
        {
            // Lowering the collider center to -2.5 moves it away from where the landing trigger
            // and downward raycast expect it.
            collider1.center = new Vector3(0, -2.5f, 0);
        }

        public virtual void SetSpeed(double speed)
        {
            this.speed = speed;
        }

        public virtual double GetSpeed()
        {
            return speed;
        }

        public virtual void SetIndex(int index)
        {
            this.index = index;
        }
        public virtual int GetIndex()
        {
            return index;
        }

        public virtual void UpdateTexture()
        {
            // The texture path is "Plates/" followed by the environment's current plate index.
            Node_Misc.SetTexture(shape, "Plates/" + controller.environment.index.plate);
        }
        
        public IEnumerator ChangeColor(Color old, Color _new)
        {
            var color = old;
            // The loop runs 26 times, with k from 0 to 25, so the first step sets exactly old and
            // the last sets exactly _new; for example, k = 5 sets t to 0.2.
            for (int k = 0; k <= 25; k++)
            {
                color = Color.Lerp(old, _new, k / 25f);
                Node_Color.SetColor(shape, color);
                Node_Color.SetColor(tube, color);
                yield return new WaitForEndOfFrame();
            }
        }

        public IEnumerator ChangeSize(float old, float _new)
        {
            var size = old;
            // Steps through the scale the same way, one frame per step, and changes only x and z.
            for (int k = 0; k <= 25; k++)
            {
                size = Mathf.Lerp(old, _new, k / 25f);
                Node_Scale.SetScaleX(shape, size);
                Node_Scale.SetScaleZ(shape, size);
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
