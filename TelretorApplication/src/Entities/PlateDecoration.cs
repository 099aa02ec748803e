/*
 * An Entity whose element node Character tints with the landed plate's colour.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class PlateDecoration : Entity
    {
        public Node element;

        protected override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
