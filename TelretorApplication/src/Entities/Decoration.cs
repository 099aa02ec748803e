/*
 * A background element that sits under the environment parent and takes the environment's
 * background colour in place of the control colour.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Decoration : Element
    {
        [Header("Decoration references")]
        public Node element;

        protected override void OnCreate()
        {
            base.OnCreate();

            Node_Misc.SetParent(this, controller.environment.parent, false);
            
            // The child's height is random, starting at -0.01. When Math.Probably(20) holds, the
            // upper bound is a random value from 0.05 to 0.07; otherwise it is 0.02.
            Node_Position.SetPosition(element.Create(), 0, Math.Random(-0.01,
                Math.Probably(20) ? Math.Random(0.05, 0.07) : 0.02), 0);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void UpdateColor()
        {
            Node_Color.SetColor(element, controller.environment.GetBackgroundColor());
        }
    }
}
